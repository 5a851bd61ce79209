// Stand-in for Unity's PlayerPrefs, written for this project: kept in PlayerPrefs.json beside the
// running program.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Values stay in memory until Save; unlike Unity, nothing saves them when the program quits.
    /// </summary>
    public static class PlayerPrefs
    {
        private static string FilePath => Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.json");
        private static Dictionary<string, string> prefs;

        private static Dictionary<string, string> Prefs => prefs ??= File.Exists(FilePath)
            ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
            : new Dictionary<string, string>();

        public static string GetString(string key) => Prefs.TryGetValue(key, out string value) ? value : "";

        public static void SetString(string key, string value) => Prefs[key] = value;

        public static void Save() => File.WriteAllText(FilePath, JsonSerializer.Serialize(Prefs));

        public static void DeleteAll()
        {
            Prefs.Clear();
            File.Delete(FilePath);
        }
    }
}
