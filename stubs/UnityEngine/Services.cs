// Stand-in for the Unity engine: Time, Screen, Application (levels), Input, Resources, Debug and PlayerPrefs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        internal static double now;

        public static float time => (float)now;
        /// <summary>
        /// Fixed at 1/60 s, unlike Unity, which measures each real frame.
        /// </summary>
        public static float deltaTime => 1f / 60f;
        public static float fixedDeltaTime { get; set; } = 1f / 60f;
        public static int frameCount { get; internal set; }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 800 by 480, unlike Unity's real screen size.
        /// </summary>
        public static int width => 800;
        public static int height => 480;
    }

    public static class Application
    {
        public static string loadedLevelName { get; internal set; } = "";
        public static int targetFrameRate { get; set; } = -1;

        public static void LoadLevel(string name) => Engine.pendingLevel = name;

        public static AsyncOperation LoadLevelAsync(string name)
        {
            return Engine.pendingAsync = new AsyncOperation { level = name };
        }

        public static void Quit() => Engine.Quit = true;
        /// <summary>
        /// Prints the address instead of opening it as Unity does.
        /// </summary>
        public static void OpenURL(string url) => Engine.Out.WriteLine("OpenURL: " + url);
    }

    public enum KeyCode { Escape, Home }

    public static class Input
    {
        internal static readonly HashSet<string> keysDown = new HashSet<string>(), keysUp = new HashSet<string>();
        internal static bool mouseDown, mouseUp;

        public static Vector3 acceleration { get; set; }
        public static Vector3 mousePosition { get; set; }

        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
        public static bool GetMouseButtonUp(int button) => button == 0 && mouseUp;
        public static bool GetKeyDown(string name) => keysDown.Contains(name.ToLowerInvariant());
        public static bool GetKeyUp(string name) => keysUp.Contains(name.ToLowerInvariant());
        public static bool GetKeyDown(KeyCode key) => GetKeyDown(key.ToString());

        internal static void Clear()
        {
            keysDown.Clear();
            keysUp.Clear();
            mouseDown = mouseUp = false;
        }

        internal static void Reset()
        {
            Clear();
            acceleration = mousePosition = Vector3.zero;
        }
    }

    public static class Resources
    {
        public static Object Load(string path)
        {
            return Engine.prefabs.TryGetValue(path, out var g) ? g : null;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Out.WriteLine(message);
    }

    // Values are kept in PlayerPrefs.txt in the working folder: a JSON object of "i:" or "s:" prefixed strings.
    public static class PlayerPrefs
    {
        static Dictionary<string, string> prefs;

        static string FilePath => Path.Combine(Directory.GetCurrentDirectory(), "PlayerPrefs.txt");
        static Dictionary<string, string> Prefs { get { if (prefs == null) Load(); return prefs; } }

        internal static void Load()
        {
            prefs = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();
        }

        public static void Save()
        {
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Prefs, new JsonSerializerOptions { WriteIndented = true }));
        }

        static void Set(string key, string kind, string value)
        {
            // Every Set writes the file at once; Unity writes to disk only on Save or when
            // quitting.
            Prefs[key] = kind + value;
            Save();
        }

        static string Get(string key, string kind)
        {
            return Prefs.TryGetValue(key, out var v) && v.StartsWith(kind) ? v.Substring(2) : null;
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            var v = Get(key, "i:");
            return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture);
        }

        public static string GetString(string key, string defaultValue = "") => Get(key, "s:") ?? defaultValue;
        public static void SetInt(string key, int value) => Set(key, "i:", value.ToString(CultureInfo.InvariantCulture));
        public static void SetString(string key, string value) => Set(key, "s:", value ?? "");
    }
}
