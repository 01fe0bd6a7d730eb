// Stand-in for the Unity engine's services: Debug, Application, Input, PlayerPrefs, layers, shader ids and Social.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
        public static void LogException(Exception exception) { Console.WriteLine("Exception: " + exception); }
    }

    public static class Application
    {
        public static string productName = "Car Chase";
        public static string bundleIdentifier = "com.example.carchase";
        /// <summary>
        /// Fixed values here; Unity reports whether play mode is running and whether the code runs
        /// in the editor.
        /// </summary>
        public static bool isPlaying { get { return true; } }
        public static bool isEditor { get { return false; } }

        public static void OpenURL(string url)
        {
            Debug.Log("OpenURL " + url);
            // Only logs the URL and records it on EngineHost; Unity hands it to the system to
            // open.
            EngineHost.OpenedURL = url;
        }
    }

    public enum KeyCode
    {
        None,
        Escape,
        UpArrow,
        DownArrow,
        LeftArrow,
        RightArrow,
    }

    public static class Input
    {
        internal static HashSet<KeyCode> pending = new HashSet<KeyCode>();
        private static HashSet<KeyCode> _down = new HashSet<KeyCode>();

        internal static void StartFrame()
        {
            _down = pending;
            pending = new HashSet<KeyCode>();
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return _down.Contains(key);
        }
    }

    /// <summary>
    /// Kept in memory for the run.
    /// </summary>
    public static class PlayerPrefs
    {
        internal static Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0) { return values.ContainsKey(key) ? (int)values[key] : defaultValue; }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static string GetString(string key, string defaultValue = "") { return values.ContainsKey(key) ? (string)values[key] : defaultValue; }
        public static void SetString(string key, string value) { values[key] = value; }
        public static bool HasKey(string key) { return values.ContainsKey(key); }
    }

    public static class LayerMask
    {
        private static readonly Dictionary<string, int> _layers = new Dictionary<string, int>();

        public static int NameToLayer(string layerName)
        {
            if (!_layers.ContainsKey(layerName))
            {
                // Unknown names get new numbers from 8 upward, in first-use order; Unity returns
                // -1 for a layer name that is not defined.
                _layers[layerName] = 8 + _layers.Count;
            }
            return _layers[layerName];
        }
    }

    public static class Shader
    {
        private static readonly Dictionary<string, int> _ids = new Dictionary<string, int>();

        public static int PropertyToID(string name)
        {
            if (!_ids.ContainsKey(name))
            {
                _ids[name] = _ids.Count + 1;
            }
            return _ids[name];
        }
    }

    public static class Social
    {
        public static SocialPlatforms.ILocalUser localUser { get; internal set; } = new LocalUser();

        public static void ShowAchievementsUI()
        {
            Debug.Log("Social.ShowAchievementsUI");
        }

        /// <summary>
        /// Signs in at once.
        /// </summary>
        internal class LocalUser : SocialPlatforms.ILocalUser
        {
            public bool authenticated { get; private set; }

            public void Authenticate(Action<bool> callback)
            {
                // Succeeds at once here; in Unity the outcome comes from the platform's social
                // service.
                authenticated = true;
                callback(true);
            }
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class SpaceAttribute : Attribute { public SpaceAttribute(float height) { } }

    [AttributeUsage(AttributeTargets.Field)]
    public class TextAreaAttribute : Attribute { public TextAreaAttribute(int minLines, int maxLines) { } }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }
}
