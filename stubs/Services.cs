// Stand-in for UnityEngine's static services: Debug (to standard output), Time (simulated), Screen, Application (always
// Android), Input (set by the driver), PlayerPrefs (one file).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
        public static void LogException(Exception e) => Console.WriteLine("Exception: " + e);
    }

    public static class Time
    {
        internal static int frameCount;
        public static float time => frameCount * Driver.FrameTime;
        public static float deltaTime => Driver.FrameTime;
    }

    public static class Screen
    {
        public static int height => 1280;
    }

    /// Only the values the scripts compare against; the stand-in is always Android.
    public enum RuntimePlatform { WindowsEditor, WindowsPlayer, Android }

    public static class Application
    {
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static string persistentDataPath { get; internal set; }
        /// The folder that holds the Resources/ that Resources.Load reads, as the editor's Assets folder does.
        public static string dataPath => Path.TrimEndingDirectorySeparator(AppContext.BaseDirectory);

        /// Sets Driver.QuitRequested (the start then ends) and calls OnApplicationQuit on the awoken scripts.
        public static void Quit()
        {
            Driver.QuitRequested = true;
            foreach (MonoBehaviour mb in Driver.behaviours.ToArray())
                if (mb.awoken && !mb.destroyed) Driver.Call(mb, "OnApplicationQuit");
        }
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

    /// Kept in persistentDataPath/PlayerPrefs.json, written by Save (the game saves after each change) and DeleteAll.
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values = new Dictionary<string, string>();
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        internal static void Load() =>
            values = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();

        public static void Save() => File.WriteAllText(FilePath, JsonSerializer.Serialize(values));

        /// Values are kept with their kind ('i' int, 's' string) in front; a key of the other kind reads as absent.
        static string Get(string key, char kind) => values.TryGetValue(key, out string v) && v.Length > 0 && v[0] == kind ? v.Substring(1) : null;

        public static void SetInt(string key, int value) => values[key] = "i" + value;
        public static void SetString(string key, string value) => values[key] = "s" + value;
        public static int GetInt(string key, int defaultValue = 0) => Get(key, 'i') is string v ? int.Parse(v) : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Get(key, 's') ?? defaultValue;
        public static void DeleteAll() { values.Clear(); Save(); }
    }
}
