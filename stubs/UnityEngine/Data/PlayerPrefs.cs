// Stand-in for Unity's UnityEngine.PlayerPrefs: kept in PlayerPrefs.json under Application.persistentDataPath.
using System.IO;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        // No cache: every call reads the file and every Set writes it, so each test's folder and a killed process both stay right.
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static JObject Read() => File.Exists(FilePath) ? JObject.Parse(File.ReadAllText(FilePath)) : new JObject();

        static void Write(JObject prefs)
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath + ".tmp", prefs.ToString());
            File.Move(FilePath + ".tmp", FilePath, true);
        }

        static void Set(string key, JToken value) { JObject prefs = Read(); prefs[key] = value; Write(prefs); }

        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => Read()[key] is JValue { Type: JTokenType.Integer } v ? (int)v : defaultValue;
        public static void SetInt(string key, int value) => Set(key, value);

        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => Read()[key] is JValue { Type: JTokenType.String } v ? (string)v : defaultValue;
        public static void SetString(string key, string value) => Set(key, value ?? "");

        public static void DeleteKey(string key) { JObject prefs = Read(); if (prefs.Remove(key)) Write(prefs); }

        // Every Set is already on disk.
        public static void Save() { }
    }
}
