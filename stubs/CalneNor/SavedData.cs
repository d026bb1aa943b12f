// Stand-in for the maker's SDK saved data (CalneNor.SavedData): ints, strings and JSON texts kept in one file, SavedData.json under Application.persistentDataPath.
// The file is read at first use, or again by Load() (the stand-in's own entry: tests call it to
// simulate a new launch), and written by Save() and when the application quits.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace CalneNor
{
    public static class SavedData
    {
        class SaveFile
        {
            public int session_num { get; set; }
            public float total_play_time { get; set; }
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        static SaveFile data;

        static SavedData()
        {
            Application.quitting += Save;
        }

        static bool firstRun;
        static float launchTime;

        static SaveFile Data
        {
            get
            {
                if (data == null)
                {
                    Load();
                }
                return data;
            }
        }

        static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "SavedData.json"); }
        }

        // True for the whole launch that found no save file (Data loads it first).
        public static bool first_run
        {
            get { return Data != null && firstRun; }
        }

        public static int session_num
        {
            get { return Data.session_num; }
        }

        // Seconds of game time since the launch are counted.
        public static float total_play_time
        {
            get { return Data.total_play_time + Math.Max(0f, Time.time - launchTime); }
        }

        // Drops what is in memory and reads the file again as a new launch: one more session.
        public static void Load()
        {
            firstRun = !File.Exists(FilePath);
            data = firstRun ? new SaveFile() : JsonSerializer.Deserialize<SaveFile>(File.ReadAllText(FilePath));
            data.session_num++;
            launchTime = Time.time;
        }

        public static void Save()
        {
            File.WriteAllText(FilePath, JsonSerializer.Serialize(new { session_num, total_play_time, data.ints, data.strings }));
        }

        // Drops every key; the session count and play time stay.
        public static void Clear()
        {
            Data.ints.Clear();
            data.strings.Clear();
        }

        public static bool HasKey(string key)
        {
            return Data.ints.ContainsKey(key) || data.strings.ContainsKey(key);
        }

        public static int GetInt(string key, int defaultValue)
        {
            int value;
            return Data.ints.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Data.ints[key] = value;
        }

        public static string GetString(string key, string defaultValue)
        {
            string value;
            return Data.strings.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Data.strings[key] = value;
        }

        // JSON is kept as its text, beside the strings.
        public static string GetJSON(string key, string defaultValue)
        {
            return GetString(key, defaultValue);
        }

        public static void SetJSON(string key, string value)
        {
            SetString(key, value);
        }
    }
}
