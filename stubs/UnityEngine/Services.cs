// Stand-in for the Unity engine: input, time, application, logging, settings, resources, JSON and attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public enum KeyCode { None, Escape, I, O, LeftArrow, RightArrow, UpArrow, DownArrow, Mouse0 }

    // Input is set by the player for one frame.
    public static class Input
    {
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), held = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        public static Vector3 mousePosition;

        public static void Press(KeyCode key) { down.Add(key); held.Add(key); }
        public static void Release(KeyCode key) => up.Add(key);
        /// <summary>
        /// held is cleared too, so GetKey is true only on the Press frame, unlike Unity, where it
        /// stays true until release.
        /// </summary>
        internal static void Clear() { down.Clear(); held.Clear(); up.Clear(); }

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
        public static bool GetMouseButtonDown(int button) => down.Contains(KeyCode.Mouse0 + button);
        public static bool GetMouseButton(int button) => held.Contains(KeyCode.Mouse0 + button);

        public static float GetAxisRaw(string axis) => axis switch
        {
            "Horizontal" => (GetKey(KeyCode.RightArrow) ? 1 : 0) - (GetKey(KeyCode.LeftArrow) ? 1 : 0),
            "Vertical" => (GetKey(KeyCode.UpArrow) ? 1 : 0) - (GetKey(KeyCode.DownArrow) ? 1 : 0),
            _ => throw new ArgumentException("Input Axis " + axis + " is not setup."),
        };
    }

    public static class Time
    {
        /// <summary>
        /// Fixed steps of 0.02 per frame, unlike Unity, where both follow real time.
        /// </summary>
        public static float deltaTime => 0.02f;
        public static float time => Engine.frameCount * 0.02f;
    }

    public static class Application
    {
        // A folder in the user's local application data, or the one that UNITY_PERSISTENT_DATA_PATH names.
        public static string persistentDataPath =>
            Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "RoleplayingGame");

        public static void Quit() => Engine.quitRequested = true;
        public static int loadedLevel => 0;
        public static void LoadLevel(int index) => Engine.levelLoader?.Invoke(index);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Out.WriteLine(message);

        public static void LogError(object message)
        {
            Engine.errors.Add(message?.ToString());
            Console.Error.WriteLine(message);
        }
    }

    public static class QualitySettings
    {
        static int level;
        public static void SetQualityLevel(int index) => level = index;
        public static int GetQualityLevel() => level;
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> registry = new Dictionary<string, Object>();

        public static void Register(string path, Object asset) => registry[path] = asset;

        public static T Load<T>(string path) where T : Object
        {
            if (!registry.TryGetValue(path, out var asset)) return null;
            return asset as T ?? (asset as GameObject)?.GetComponent<T>();
        }
    }

    public static class JsonUtility
    {
        static JsonSerializerOptions Options(bool pretty) => new JsonSerializerOptions { IncludeFields = true, WriteIndented = pretty };
        public static string ToJson(object obj) => ToJson(obj, false);
        public static string ToJson(object obj, bool prettyPrint) => JsonSerializer.Serialize(obj, obj.GetType(), Options(prettyPrint));
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, Options(false));
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
}
