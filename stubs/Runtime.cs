// Stand-in for the Unity engine's runtime services (Time, Input, Screen, Camera, Debug, Application):
// the host drives time and input through Engine; logs go to standard error; OpenURL prints the address.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// The host fills Input's pending keys and touch between frames. BeginFrame moves them into the
    /// frame's state and EndFrame clears it, so they read as down only for that one frame. Camera
    /// maps points for a view of fixed size centred on its transform, ignoring its rotation, unlike
    /// Unity.
    /// </summary>
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public enum KeyCode { Space, Escape, T, UpArrow, DownArrow, RightArrow, LeftArrow }

    public enum TouchPhase { Began, Ended }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>();
        internal static Touch? pendingTouch;
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static Touch? touch;

        internal static void BeginFrame()
        {
            keys.UnionWith(pendingKeys);
            pendingKeys.Clear();
            touch = pendingTouch;
            pendingTouch = null;
        }

        internal static void EndFrame()
        {
            keys.Clear();
            touch = null;
        }

        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
        /// <summary>
        /// At most one touch exists per frame, unlike Unity, which reports every finger on the
        /// screen.
        /// </summary>
        public static int touchCount { get { return touch.HasValue ? 1 : 0; } }

        public static Touch GetTouch(int index)
        {
            if (index != 0 || !touch.HasValue) throw new ArgumentException("Index out of bounds.");
            return touch.Value;
        }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public Color backgroundColor;

        public static Camera main
        {
            get { return Array.Find(FindObjectsOfType<Camera>(), c => c.enabled && c.tag == "MainCamera"); }
        }

        float HalfHeight { get { return orthographicSize; } }
        float HalfWidth { get { return orthographicSize * Screen.width / Screen.height; } }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 p = position - transform.position;
            return new Vector3((p.x + HalfWidth) / (2f * HalfWidth), (p.y + HalfHeight) / (2f * HalfHeight), p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float vx = position.x / Screen.width, vy = position.y / Screen.height;
            Vector3 c = transform.position;
            return new Vector3(c.x + (vx * 2f - 1f) * HalfWidth, c.y + (vy * 2f - 1f) * HalfHeight, c.z + position.z);
        }
    }

    public static class Debug
    {
        public static bool isDebugBuild { get; set; }

        public static void Log(object message) { Console.Error.WriteLine(message); }
        public static void LogWarning(object message) { Console.Error.WriteLine("warning: " + message); }
        public static void LogError(object message) { Console.Error.WriteLine("error: " + message); }
        public static void LogException(Exception exception) { Console.Error.WriteLine("exception: " + exception); }
    }

    public enum RuntimePlatform { OSXPlayer, IPhonePlayer, Android }

    public static class Application
    {
        // The scripts are built for Android.
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "UnityPlayer");
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }

        // The system browser's stand-in.
        public static void OpenURL(string url) { Console.WriteLine("open url: " + url); }
    }
}
