// Stand-in for the Unity engine: PlayerPrefs, kept as JSON under Application.persistentDataPath. Renders nothing; runs scripts frame by frame.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        private static string loadedFrom;
        private static Store store;

        private static Store Prefs
        {
            get
            {
                if (loadedFrom != Application.persistentDataPath)
                {
                    loadedFrom = Application.persistentDataPath;
                    string file = Path.Combine(loadedFrom, "PlayerPrefs.json");
                    store = File.Exists(file) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(file)) : new Store();
                }
                return store;
            }
        }

        /// <summary>
        /// Each Set, and each DeleteKey that removes something, writes the whole JSON file at once,
        /// unlike Unity, which keeps changes in memory until Save is called or the application
        /// quits.
        /// </summary>
        private static void Set<T>(Dictionary<string, T> values, string key, T value)
        {
            Remove(key);
            values[key] = value;
            Save();
        }

        private static T Get<T>(Dictionary<string, T> values, string key, T defaultValue)
        {
            T value;
            return values.TryGetValue(key, out value) ? value : defaultValue;
        }
        public static void SetString(string key, string value) { Set(Prefs.strings, key, value); }
        public static string GetString(string key, string defaultValue = "") { return Get(Prefs.strings, key, defaultValue); }

        public static bool HasKey(string key)
        {
            return Prefs.ints.ContainsKey(key) || Prefs.floats.ContainsKey(key) || Prefs.strings.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            if (Remove(key))
            {
                Save();
            }
        }

        private static bool Remove(string key)
        {
            return Prefs.ints.Remove(key) | Prefs.floats.Remove(key) | Prefs.strings.Remove(key);
        }

        public static void Save()
        {
            Store values = Prefs;
            Directory.CreateDirectory(loadedFrom);
            File.WriteAllText(Path.Combine(loadedFrom, "PlayerPrefs.json"), JsonSerializer.Serialize(values));
        }
    }
}
