// Stand-in for the engine's runtime services: Time, Input, Debug, Application, SystemInfo, Screen,
// Cursor, Camera, Canvas, AudioSource, Sprite and the inspector attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        internal static int frameCount;

        /// <summary>
        /// Fixed at 0.02 in this stub, unlike Unity, where it is the measured length of the last
        /// frame.
        /// </summary>
        public static float deltaTime
        {
            get { return 0.02f; }
        }

        /// <summary>
        /// Grows by 0.02 per frame here, instead of following real elapsed time as Unity's does.
        /// </summary>
        public static float time
        {
            get { return frameCount * 0.02f; }
        }
    }

    public enum KeyCode
    {
        Escape,
    }

    /// <summary>The host sets the pointer and presses; a press counts during the next frame alone.</summary>
    public static class Input
    {
        public static Vector3 mousePosition;
        static HashSet<object> pressed = new HashSet<object>();
        static HashSet<object> released = new HashSet<object>();
        static HashSet<object> down = new HashSet<object>();
        static HashSet<object> up = new HashSet<object>();

        /// <summary>Called by the host: what it presses or lets go of counts in the next frame.</summary>
        public static void Press(object buttonOrKey)
        {
            pressed.Add(buttonOrKey);
        }

        public static void Release(object buttonOrKey)
        {
            released.Add(buttonOrKey);
        }

        internal static void NextFrame()
        {
            (down, pressed) = (pressed, down);
            (up, released) = (released, up);
            pressed.Clear();
            released.Clear();
        }

        internal static void Reset()
        {
            mousePosition = Vector3.zero;
            pressed.Clear();
            released.Clear();
            down.Clear();
            up.Clear();
        }

        public static bool GetMouseButtonDown(int button)
        {
            return down.Contains(button);
        }

        public static bool GetMouseButtonUp(int button)
        {
            return up.Contains(button);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return down.Contains(key);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }

        public static void LogException(Exception exception)
        {
            Console.WriteLine(exception.GetType().Name + ": " + exception.Message);
        }
    }

    public static class Application
    {
        public static bool isQuitting { get; internal set; }

        public static string dataPath
        {
            get { return Path.Combine(Directory.GetCurrentDirectory(), "Data"); }
        }

        public static void Quit()
        {
            if (isQuitting)
                return;
            isQuitting = true;
            PlayerLoop.Quit();
        }
    }

    public static class SystemInfo
    {
        public static string deviceName
        {
            get { return Environment.MachineName; }
        }
    }

    /// <summary>
    /// The size is fixed at 1920 by 1080 in this stub, unlike Unity, which reports the actual
    /// window.
    /// </summary>
    public static class Screen
    {
        public static int width
        {
            get { return 1920; }
        }

        public static int height
        {
            get { return 1080; }
        }
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        /// <summary>
        /// Here the first active and enabled camera found in the roots' trees qualifies, whatever
        /// its tag; Unity's main is the first enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main
        {
            get
            {
                return PlayerLoop.roots.SelectMany(root => root.gameObject.Tree())
                    .Select(each => each.GetComponent<Camera>())
                    .FirstOrDefault(camera => camera != null && camera.isActiveAndEnabled);
            }
        }

        /// <summary>Orthographic: the screen's centre is the camera's position, its height 2 * orthographicSize.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float unitsPerPixel = 2 * orthographicSize / Screen.height;
            Vector3 camera = transform.position;
            return new Vector3(camera.x + (position.x - Screen.width / 2f) * unitsPerPixel,
                camera.y + (position.y - Screen.height / 2f) * unitsPerPixel, camera.z + position.z);
        }
    }

    public enum RenderMode
    {
        ScreenSpaceOverlay,
    }

    public class Canvas : Behaviour
    {
        public RenderMode renderMode;
        public Camera worldCamera;
        public float scaleFactor = 1;
    }

    public class AudioSource : Behaviour
    {
        /// <summary>
        /// Stays true until Stop in this stub, while Unity's turns false once the clip has finished
        /// playing.
        /// </summary>
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    /// <summary>A blank image: nothing is drawn.</summary>
    public class Sprite : Object
    {
        public Sprite(string name)
        {
            this.name = name;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class TextAreaAttribute : Attribute
    {
        public TextAreaAttribute(int minLines, int maxLines)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName;
        public string menuName;
        public int order;
    }
}
