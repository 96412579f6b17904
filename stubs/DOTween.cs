// Stand-in for DOTween (DG.Tweening): DOFade moves an image's alpha over its duration, frame by
// frame, with loops and DOKill.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum LoopType
    {
        Restart,
        Yoyo,
    }

    public enum Ease
    {
        Linear,
        InOutSine,
    }

    public class Tweener
    {
        static List<Tweener> running = new List<Tweener>();

        static Tweener()
        {
            PlayerLoop.tweenUpdate = UpdateAll;
        }

        internal Image target;
        internal float from;
        internal float to;
        internal float duration;
        internal float elapsed;
        internal int loops = 1;
        internal LoopType loopType;
        /// <summary>
        /// With no SetEase the ease stays Linear here, while DOTween's default ease is OutQuad.
        /// </summary>
        internal Ease ease;
        bool begun;

        internal Tweener(Image target, float to, float duration)
        {
            this.target = target;
            this.to = to;
            this.duration = duration;
            running.Add(this);
            if (duration <= 0)
                Update(0);
        }

        public Tweener SetLoops(int loops, LoopType loopType)
        {
            this.loops = loops;
            this.loopType = loopType;
            return this;
        }

        public Tweener SetEase(Ease ease)
        {
            this.ease = ease;
            return this;
        }

        internal static void Kill(Image target)
        {
            running.RemoveAll(tween => tween.target == target);
        }

        static void UpdateAll()
        {
            foreach (Tweener tween in running.ToList())
                tween.Update(Time.deltaTime);
        }

        void Update(float deltaTime)
        {
            if (target == null)
            {
                running.Remove(this);
                return;
            }
            if (!begun)
            {
                begun = true;
                from = target.color.a;
            }
            elapsed += deltaTime;
            int loop = duration <= 0 ? 0 : (int)(elapsed / duration);
            bool finished = duration <= 0 || (loops >= 0 && loop >= loops);
            float t = finished ? 1 : elapsed / duration - loop;
            if (!finished && loopType == LoopType.Yoyo && loop % 2 == 1)
                t = 1 - t;
            if (finished && loopType == LoopType.Yoyo && loops % 2 == 0)
                t = 0;
            if (ease == Ease.InOutSine)
                t = (float)(1 - Math.Cos(Math.PI * t)) / 2;
            Color color = target.color;
            color.a = from + (to - from) * t;
            target.color = color;
            if (finished)
                running.Remove(this);
        }
    }

    public static class DOTweenModuleUI
    {
        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            return new Tweener(target, endValue, duration);
        }

        /// <summary>
        /// Returns nothing and takes no complete flag; DOTween's DOKill returns how many tweens it
        /// killed and can complete them first.
        /// </summary>
        public static void DOKill(this Image target)
        {
            Tweener.Kill(target);
        }
    }
}
