// Stand-in for Unity's PlayerPrefs (UnityEngine is not on this machine).
// Ints are kept in PlayerPrefs.json under persistentDataPath, read on first use, written on each set.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, int> ints;
        static string loadedFrom;

        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        // Read again whenever persistentDataPath changed (each test may use its own folder).
        static Dictionary<string, int> Ints
        {
            get
            {
                if (loadedFrom != FilePath)
                {
                    loadedFrom = FilePath;
                    ints = File.Exists(loadedFrom) ? JsonSerializer.Deserialize<Dictionary<string, int>>(File.ReadAllText(loadedFrom)) : new Dictionary<string, int>();
                }
                return ints;
            }
        }

        public static int GetInt(string key, int defaultValue) => Ints.TryGetValue(key, out int v) ? v : defaultValue;

        public static void SetInt(string key, int value)
        {
            Ints[key] = value;
            File.WriteAllText(loadedFrom, JsonSerializer.Serialize(ints));
        }
    }
}
