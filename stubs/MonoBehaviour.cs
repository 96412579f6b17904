// Stand-in for the engine's player loop: MonoBehaviour's messages (Awake, Start, Update, LateUpdate,
// OnApplicationQuit) and coroutines, run frame by frame at a fixed step of 0.02 s.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;
        internal List<Coroutine> coroutines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            // The coroutine starts even when the object is inactive; Unity logs an error instead
            // and does not start it.
            var coroutine = new Coroutine { routine = routine };
            coroutines.Add(coroutine);
            PlayerLoop.Step(this, coroutine);
            return coroutine;
        }

        public void StopCoroutine(Coroutine coroutine)
        {
            if (coroutine == null)
                return;
            coroutine.done = true;
            coroutines.Remove(coroutine);
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine coroutine in coroutines.ToList())
                StopCoroutine(coroutine);
        }
    }

    public class Coroutine
    {
        internal IEnumerator routine;
        internal bool done;
        internal Func<bool> waitUntil;
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class WaitUntil
    {
        internal Func<bool> predicate;

        public WaitUntil(Func<bool> predicate)
        {
            this.predicate = predicate;
        }
    }

    /// <summary>Runs the scene's frames; the host calls RunFrame, the scripts never do.</summary>
    public static class PlayerLoop
    {
        internal static List<Transform> roots = new List<Transform>();
        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static List<(Object target, float time)> destroyQueue = new List<(Object, float)>();
        internal static Action tweenUpdate;
        static Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>
        /// Only Awake, Start, Update, LateUpdate and OnApplicationQuit are ever sent; OnEnable,
        /// OnDisable and OnDestroy, which Unity sends, never reach a script here.
        /// </summary>
        internal static void Awake(MonoBehaviour behaviour)
        {
            behaviour.awoken = true;
            behaviours.Add(behaviour);
            Send(behaviour, "Awake");
        }

        internal static void Send(MonoBehaviour behaviour, string message)
        {
            var key = (behaviour.GetType(), message);
            if (!messages.TryGetValue(key, out MethodInfo method))
            {
                for (Type type = key.Item1; method == null && type != typeof(MonoBehaviour); type = type.BaseType)
                    method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, Type.EmptyTypes);
                messages[key] = method;
            }
            if (method == null)
                return;
            try
            {
                // A message method that returns IEnumerator is called, but the result is dropped,
                // so its body never runs; Unity runs an IEnumerator Start as a coroutine.
                method.Invoke(behaviour, null);
            }
            catch (TargetInvocationException exception)
            {
                Debug.LogException(exception.InnerException);
            }
        }

        /// <summary>Runs a coroutine on to its next yield and records what it waits for.</summary>
        internal static void Step(MonoBehaviour owner, Coroutine coroutine)
        {
            bool more;
            try
            {
                more = coroutine.routine.MoveNext();
            }
            catch (Exception exception)
            {
                Debug.LogException(exception);
                more = false;
            }
            if (!more || coroutine.done)
            {
                coroutine.done = true;
                owner.coroutines.Remove(coroutine);
                return;
            }
            switch (coroutine.routine.Current)
            {
                case WaitForSeconds wait:
                    float until = Time.time + Math.Max(wait.seconds, Time.deltaTime) - 0.0001f;
                    coroutine.waitUntil = () => Time.time >= until;
                    break;
                case WaitUntil wait:
                    coroutine.waitUntil = wait.predicate;
                    break;
                case Coroutine inner:
                    coroutine.waitUntil = () => inner.done;
                    break;
                default:
                    coroutine.waitUntil = null;
                    break;
            }
        }

        public static void RunFrame()
        {
            Time.frameCount++;
            Input.NextFrame();
            for (bool any = true; any;)
            {
                any = false;
                foreach (MonoBehaviour behaviour in behaviours.ToList())
                {
                    if (!behaviour.started && behaviour.isActiveAndEnabled)
                    {
                        behaviour.started = any = true;
                        Send(behaviour, "Start");
                    }
                }
            }
            Run("Update");
            foreach (MonoBehaviour behaviour in behaviours.ToList())
            {
                foreach (Coroutine coroutine in behaviour.coroutines.ToList())
                {
                    // Coroutines of a disabled behaviour are paused here; in Unity, disabling the
                    // component leaves its coroutines running, and only deactivating the object
                    // stops them.
                    if (coroutine.done || !behaviour.isActiveAndEnabled)
                        continue;
                    bool ready;
                    try
                    {
                        ready = coroutine.waitUntil == null || coroutine.waitUntil();
                    }
                    catch (Exception exception)
                    {
                        Debug.LogException(exception);
                        ready = false;
                    }
                    if (ready)
                        Step(behaviour, coroutine);
                }
            }
            tweenUpdate?.Invoke();
            Run("LateUpdate");
            foreach (var entry in destroyQueue.Where(entry => entry.time <= Time.time + 0.0001f).ToList())
            {
                destroyQueue.Remove(entry);
                entry.target.DestroyNow();
            }
        }

        static void Run(string message)
        {
            foreach (MonoBehaviour behaviour in behaviours.ToList())
                if (behaviour.started && behaviour.isActiveAndEnabled)
                    Send(behaviour, message);
        }

        /// <summary>Sends OnApplicationQuit to every script, as the engine does when the player quits.</summary>
        internal static void Quit()
        {
            foreach (MonoBehaviour behaviour in behaviours.ToList())
                Send(behaviour, "OnApplicationQuit");
        }

        /// <summary>Empties the scene and resets time and input, for a new scene in the same process.</summary>
        public static void Reset()
        {
            foreach (Transform root in roots.ToList())
                root.gameObject.DestroyNow();
            behaviours.Clear();
            destroyQueue.Clear();
            Time.frameCount = 0;
            Application.isQuitting = false;
            Input.Reset();
        }
    }
}
