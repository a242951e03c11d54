// Stands in for the Unity engine's input, saved values, scene loading and quitting.
using System.Collections.Generic;

namespace UnityEngine {
    public enum KeyCode { Return, Space, Tab, UpArrow, DownArrow, LeftArrow, RightArrow, A, D, P, Q, S, W }

    /// <summary>
    /// A key pressed on the terminal is down and held for one frame.
    /// </summary>
    public static class Input {
        internal static HashSet<KeyCode> keys = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
        public static bool GetKey(KeyCode key) { return keys.Contains(key); }
    }

    /// <summary>
    /// Values kept for the run.
    /// </summary>
    public static class PlayerPrefs {
        static Dictionary<string, int> values = new Dictionary<string, int>();

        public static void SetInt(string key, int value) { values[key] = value; }
        public static int GetInt(string key, int defaultValue) { return values.TryGetValue(key, out int value) ? value : defaultValue; }
    }

    public static class Application {
        public static void Quit() { Engine.quit = true; }
    }
}

namespace UnityEngine.SceneManagement {
    public static class SceneManager {
        /// <summary>
        /// At the end of the frame the loaded scene goes and scene sceneBuildIndex is built.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex) { Engine.sceneToLoad = sceneBuildIndex; }
    }
}
