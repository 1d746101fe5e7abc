// Stand-in for the Unity engine (UnityEngine).
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    /// <summary>Kept in playerprefs.json under Application.persistentDataPath, written on every change.</summary>
    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> ints = new Dictionary<string, int>();
            public Dictionary<string, float> floats = new Dictionary<string, float>();
            public Dictionary<string, string> strings = new Dictionary<string, string>();
        }
        static Store store;
        static string loadedFrom;

        static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.json");

        static Store S
        {
            get
            {
                // Also reloads when persistentDataPath has changed since the last load.
                if (store == null || loadedFrom != FilePath)
                {
                    loadedFrom = FilePath;
                    store = File.Exists(FilePath) ? JsonConvert.DeserializeObject<Store>(File.ReadAllText(FilePath)) ?? new Store() : new Store();
                }
                return store;
            }
        }

        /// <summary>
        /// Every set, delete or clear writes the whole file at once. Unity keeps changes in memory
        /// until Save or quit.
        /// </summary>
        static void Set<T>(Dictionary<string, T> d, string key, T value)
        {
            S.ints.Remove(key); S.floats.Remove(key); S.strings.Remove(key);
            d[key] = value;
            Save();
        }
        static T Get<T>(Dictionary<string, T> d, string key, T def) => d.TryGetValue(key, out T v) ? v : def;

        public static void SetInt(string key, int value) => Set(S.ints, key, value);
        public static void SetFloat(string key, float value) => Set(S.floats, key, value);
        public static void SetString(string key, string value) => Set(S.strings, key, value);
        public static int GetInt(string key, int defaultValue = 0) => Get(S.ints, key, defaultValue);
        public static float GetFloat(string key, float defaultValue = 0f) => Get(S.floats, key, defaultValue);
        public static string GetString(string key, string defaultValue = "") => Get(S.strings, key, defaultValue);
        public static bool HasKey(string key) => S.ints.ContainsKey(key) || S.floats.ContainsKey(key) || S.strings.ContainsKey(key);
        public static void DeleteKey(string key) { S.ints.Remove(key); S.floats.Remove(key); S.strings.Remove(key); Save(); }
        public static void DeleteAll() { store = new Store(); Save(); }
        public static void Save() => File.WriteAllText(FilePath, JsonConvert.SerializeObject(S));

        /// <summary>Forgets the cache; the next access reads the file under the current persistentDataPath.</summary>
        internal static void ResetStatics() { store = null; }
    }
}
