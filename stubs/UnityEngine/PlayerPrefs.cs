// Stand-in for Unity's PlayerPrefs: a JSON file under Application.persistentDataPath, written on every change.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        class Store { public Dictionary<string, int> ints { get; set; } = new(); public Dictionary<string, string> strings { get; set; } = new(); }
        static Store store;
        static string storePath;

        static Store Data
        {
            get
            {
                string path = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
                if (store == null || path != storePath)
                {
                    storePath = path;
                    store = File.Exists(path) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(path)) ?? new Store() : new Store();
                }
                return store;
            }
        }
        internal static void Forget() { store = null; }

        public static int GetInt(string key, int defaultValue = 0) => Data.ints.TryGetValue(key, out var v) ? v : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Data.strings.TryGetValue(key, out var v) ? v : defaultValue;
        public static void SetInt(string key, int value)
        {
            var d = Data;
            d.strings.Remove(key); d.ints[key] = value;
            // Written at once on every set; Unity keeps changes in memory until Save or quit.
            File.WriteAllText(storePath, JsonSerializer.Serialize(d));
        }
        public static void SetString(string key, string value)
        {
            var d = Data;
            d.ints.Remove(key); d.strings[key] = value;
            File.WriteAllText(storePath, JsonSerializer.Serialize(d));
        }
        public static bool HasKey(string key) => Data.ints.ContainsKey(key) || Data.strings.ContainsKey(key);
    }
}
