// Stand-in for UnityEngine's static services: Debug (to standard output), Time (simulated), Screen, Application (Android), Input (set by the driver), PlayerPrefs (one file).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
        public static void LogException(Exception e) => Console.WriteLine("Exception: " + e);
    }

    public static class Time
    {
        public static int frameCount { get; internal set; }
        public static float time => frameCount * Driver.FrameTime;
        public static float deltaTime => Driver.FrameTime;
        public static float unscaledTime => time;
        public static float unscaledDeltaTime => Driver.FrameTime;
        public static float realtimeSinceStartup => time;
        public static float timeScale { get; set; } = 1f;
    }

    public static class Screen
    {
        public static int width => 720;
        public static int height => 1280;
    }

    public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer, LinuxEditor }

    public static class Application
    {
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static bool isMobilePlatform => true;
        public static bool isEditor => false;
        public static string persistentDataPath { get; internal set; } = Path.GetFullPath("playdata");
        public static string dataPath => persistentDataPath;

        /// Calls OnApplicationQuit on the active scripts and sets Driver.QuitRequested; the start then ends.
        public static void Quit()
        {
            if (Driver.QuitRequested) return;
            Driver.QuitRequested = true;
            foreach (MonoBehaviour mb in Driver.behaviours.ToArray())
                if (mb.awoken && !mb.destroyed) Driver.Call(mb, "OnApplicationQuit");
        }

        public static void OpenURL(string url) => Debug.Log("OpenURL " + url);
    }

    public static class Input
    {
        static bool held, down, up;
        static Vector3 position;
        /// Fingers other than the pointer held down (Driver's finger index above 0).
        static int others;

        public static Vector3 mousePosition => position;
        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;
        public static int touchCount => (held ? 1 : 0) + others;

        internal static void Press(Vector3 p) { position = p; held = true; down = true; }
        internal static void Move(Vector3 p) => position = p;
        internal static void Release(Vector3 p) { position = p; held = false; up = true; }
        internal static void EndFrame() { down = false; up = false; }
        internal static void Finger(bool isDown) => others += isDown ? 1 : -1;
        internal static void Clear() { held = down = up = false; others = 0; position = Vector3.zero; }
    }

    /// Kept in persistentDataPath/PlayerPrefs.json, written on every change.
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values = new Dictionary<string, string>();
        static string File => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        internal static void Load() =>
            values = System.IO.File.Exists(File) ? JsonSerializer.Deserialize<Dictionary<string, string>>(System.IO.File.ReadAllText(File)) : new Dictionary<string, string>();

        public static void Save() => System.IO.File.WriteAllText(File, JsonSerializer.Serialize(values));

        static void Set(string key, string value) { values[key] = value; Save(); }
        static bool TryGet(string key, char kind, out string value)
        {
            value = null;
            if (!values.TryGetValue(key, out string v) || v.Length == 0 || v[0] != kind) return false;
            value = v.Substring(1);
            return true;
        }

        public static void SetInt(string key, int value) => Set(key, "i" + value);
        public static void SetFloat(string key, float value) => Set(key, "f" + value.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
        public static void SetString(string key, string value) => Set(key, "s" + value);
        public static int GetInt(string key, int defaultValue = 0) => TryGet(key, 'i', out string v) ? int.Parse(v) : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) =>
            TryGet(key, 'f', out string v) ? float.Parse(v, System.Globalization.CultureInfo.InvariantCulture) : defaultValue;
        public static string GetString(string key, string defaultValue = "") => TryGet(key, 's', out string v) ? v : defaultValue;
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static void DeleteKey(string key) { if (values.Remove(key)) Save(); }
        public static void DeleteAll() { values.Clear(); Save(); }
    }
}
