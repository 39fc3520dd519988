// Stand-in for UnityEngine's PlayerPrefs: typed keys in memory, written to playerprefs.json under Application.persistentDataPath on each change.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public sealed class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> ints = new Dictionary<string, int>();
            public Dictionary<string, string> strings = new Dictionary<string, string>();
        }
        static Store store;
        static string loadedFrom;

        static Store Data
        {
            get
            {
                string file = Path.Combine(Application.persistentDataPath, "playerprefs.json");
                if (store == null || loadedFrom != file)
                {
                    loadedFrom = file;
                    store = File.Exists(file) ? JsonConvert.DeserializeObject<Store>(File.ReadAllText(file)) ?? new Store() : new Store();
                }
                return store;
            }
        }

        static void Write() { var d = Data; File.WriteAllText(loadedFrom, JsonConvert.SerializeObject(d, Formatting.Indented)); }
        static void Remove(string key) { var d = Data; d.ints.Remove(key); d.strings.Remove(key); }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { return Data.ints.TryGetValue(key, out var v) ? v : defaultValue; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return Data.strings.TryGetValue(key, out var v) ? v : defaultValue; }
        /// <summary>
        /// Every Set and DeleteKey rewrites the whole JSON file at once, whereas Unity keeps
        /// changes in memory until Save or quit; float keys are not supported here.
        /// </summary>
        public static void SetInt(string key, int value) { Remove(key); Data.ints[key] = value; Write(); }
        public static void SetString(string key, string value) { Remove(key); Data.strings[key] = value; Write(); }
        public static bool HasKey(string key) { var d = Data; return d.ints.ContainsKey(key) || d.strings.ContainsKey(key); }
        public static void DeleteKey(string key) { Remove(key); Write(); }
        public static void DeleteAll() { var unused = Data; store = new Store(); Write(); }
        public static void Save() { Write(); }
    }
}
