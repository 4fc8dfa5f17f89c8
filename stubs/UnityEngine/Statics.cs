// Stand-in for Unity's engine: Time, Input, Screen, Application, Debug, Random, PlayerPrefs, Resources, SystemInfo, SceneManager.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Simulated time, advanced by Host.Frame; time and deltaTime are scaled by timeScale.</summary>
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1;
        public static int frameCount { get; internal set; }
    }

    public enum KeyCode { Escape, F1, F2 }

    public struct Touch { public Vector2 position; }

    /// <summary>Set by the host: Host.PressKey, Host.SetTouches, mousePosition.</summary>
    public static class Input
    {
        internal static HashSet<KeyCode> down = new HashSet<KeyCode>(), next = new HashSet<KeyCode>();
        internal static Vector2[] touches = new Vector2[0];
        public static Vector3 mousePosition { get; set; }
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static int touchCount => touches.Length;
        public static Touch GetTouch(int index) => new Touch { position = touches[index] };
    }

    public static class Screen
    {
        /// <summary>
        /// Width and height stay fixed at these values here, while Unity reports the current size
        /// of the screen or window.
        /// </summary>
        public static int width { get; } = 1920;
        public static int height { get; } = 1080;
    }

    public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer, OSXPlayer }

    public static class Application
    {
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
        /// <summary>Every address OpenURL was given (there is no browser).</summary>
        public static readonly List<string> openedUrls = new List<string>();
        public static void OpenURL(string url)
        {
            openedUrls.Add(url);
            Debug.Log("OpenURL: " + url);
        }
    }

    /// <summary>Prints to the console and keeps every printed line in logs.</summary>
    public static class Debug
    {
        public static readonly List<string> logs = new List<string>();
        public static void Log(object message) => Write("" + (message ?? "Null"));
        public static void LogWarning(object message) => Write("Warning: " + message);
        public static void LogError(object message) => Write("Error: " + message);
        static void Write(string line)
        {
            logs.Add(line);
            Console.WriteLine(line);
        }
    }

    public static class Random
    {
        static System.Random random = new System.Random();
        public static void InitState(int seed) => random = new System.Random(seed);
        /// <summary>
        /// NextDouble never reaches 1, so max is never returned, while Unity's float Range treats
        /// max as inclusive.
        /// </summary>
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
        /// <summary>max is exclusive.</summary>
        public static int Range(int min, int max) => max > min ? random.Next(min, max) : min;
    }

    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue) => values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => values.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
        /// <summary>
        /// Values live only in memory and Save does nothing, unlike Unity, which writes them to
        /// persistent storage.
        /// </summary>
        public static void Save() { }
    }

    /// <summary>Load gives what the host registered under the path (Register), or null.</summary>
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> registry = new Dictionary<string, Object>();
        public static void Register(string path, Object obj) => registry[path] = obj;
        public static Object Load(string path) => registry.TryGetValue(path, out var o) ? o : null;
        public static void UnloadUnusedAssets() { }
    }

    public static class SystemInfo
    {
        /// <summary>
        /// This is always the same value here, whereas Unity gives an identifier for the running
        /// device.
        /// </summary>
        public static string deviceUniqueIdentifier { get; } = "5f3c2a9e8b7d4c1a0e6f9b2d7c4a1e8f";
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>Only records the request (Host.SceneRequest); the host builds that scene.</summary>
    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            Host.SceneRequest = sceneName;
            Debug.Log("LoadScene: " + sceneName);
        }
    }
}
