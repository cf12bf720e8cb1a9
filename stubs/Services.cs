// Stand-in for the game engine's services: time, input, saved preferences, quitting and scene loading.
// Input and scenes are fed by the host (example/); nothing here reads a device or a file.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1f;
    }

    public enum KeyCode
    {
        Alpha1 = 49,
        Alpha2,
        Alpha3,
        Alpha4
    }

    /// <summary>
    /// What the host pressed or released answers true for the next frame only.
    /// </summary>
    public static class Input
    {
        private static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        private static readonly HashSet<int> buttonsUp = new HashSet<int>();

        /// <summary>
        /// In screen pixels, set by the host.
        /// </summary>
        public static Vector3 mousePosition;

        public static bool GetKeyDown(KeyCode key)
        {
            return keysDown.Contains(key);
        }

        public static bool GetMouseButtonUp(int button)
        {
            return buttonsUp.Contains(button);
        }

        public static void PressKey(KeyCode key)
        {
            keysDown.Add(key);
        }

        public static void ReleaseMouseButton(int button)
        {
            buttonsUp.Add(button);
        }

        internal static void Clear()
        {
            keysDown.Clear();
            buttonsUp.Clear();
        }
    }

    /// <summary>
    /// Kept in memory for the run of the process; a missing key reads as "" or 0.
    /// </summary>
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static void DeleteAll()
        {
            values.Clear();
        }

        public static bool HasKey(string key)
        {
            return values.ContainsKey(key);
        }

        public static void SetString(string key, string value)
        {
            values[key] = value;
        }

        public static void SetInt(string key, int value)
        {
            values[key] = value;
        }

        public static string GetString(string key)
        {
            return values.TryGetValue(key, out object value) && value is string s ? s : "";
        }

        public static int GetInt(string key)
        {
            return values.TryGetValue(key, out object value) && value is int i ? i : 0;
        }
    }

    public static class Application
    {
        public static event Action quitting;

        public static void Quit()
        {
            quitting?.Invoke();
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    /// <summary>
    /// Scenes are registered by the host with the code that builds them.
    /// </summary>
    public static class SceneManager
    {
        private static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        private static Scene active;

        public static void AddScene(string name, Action build)
        {
            builders[name] = build;
        }

        /// <summary>
        /// Destroys every object in play, builds the named scene and wakes it.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            Host.Clear();
            active.name = sceneName;
            builders[sceneName]();
            Host.Awaken();
        }

        public static Scene GetActiveScene()
        {
            return active;
        }
    }
}
