// Stands in for Unity's PlayerPrefs: saved values in a JSON file named by env var UNITY_PREFS_FILE
// (default playerprefs.json in the working directory), read on first use and written on every change.
// File form: { "ints": { key: n }, "floats": { key: f }, "strings": { key: "s" } }.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        // Values are int, float or string; one key holds one value, as in Unity.
        static Dictionary<string, object> values;

        static string FilePath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("UNITY_PREFS_FILE");
                return string.IsNullOrEmpty(path) ? "playerprefs.json" : path;
            }
        }

        // Drops what is in memory, so the file (or a changed UNITY_PREFS_FILE) is read again.
        public static void Reload()
        {
            values = null;
        }

        static Dictionary<string, object> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, object>();
                    if (File.Exists(FilePath))
                    {
                        using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(FilePath)))
                        {
                            JsonElement section;
                            if (doc.RootElement.TryGetProperty("ints", out section))
                                foreach (JsonProperty p in section.EnumerateObject()) values[p.Name] = p.Value.GetInt32();
                            if (doc.RootElement.TryGetProperty("floats", out section))
                                foreach (JsonProperty p in section.EnumerateObject()) values[p.Name] = p.Value.GetSingle();
                            if (doc.RootElement.TryGetProperty("strings", out section))
                                foreach (JsonProperty p in section.EnumerateObject()) values[p.Name] = p.Value.GetString();
                        }
                    }
                }
                return values;
            }
        }

        static void Write()
        {
            using (MemoryStream stream = new MemoryStream())
            {
                using (Utf8JsonWriter w = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
                {
                    w.WriteStartObject();
                    w.WriteStartObject("ints");
                    foreach (KeyValuePair<string, object> kv in Values)
                        if (kv.Value is int) w.WriteNumber(kv.Key, (int)kv.Value);
                    w.WriteEndObject();
                    w.WriteStartObject("floats");
                    foreach (KeyValuePair<string, object> kv in Values)
                        if (kv.Value is float) w.WriteNumber(kv.Key, (float)kv.Value);
                    w.WriteEndObject();
                    w.WriteStartObject("strings");
                    foreach (KeyValuePair<string, object> kv in Values)
                        if (kv.Value is string) w.WriteString(kv.Key, (string)kv.Value);
                    w.WriteEndObject();
                    w.WriteEndObject();
                }
                // Written beside the file, then moved over it, so a crash never leaves half a file.
                string temp = FilePath + ".tmp";
                File.WriteAllBytes(temp, stream.ToArray());
                File.Move(temp, FilePath, true);
            }
        }

        static void Set(string key, object value)
        {
            Values[key] = value;
            // Every change is written to disk at once. Unity keeps changes in memory and writes
            // them on Save or when the application quits.
            Write();
        }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value ?? string.Empty); }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
        }

        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
        }

        public static string GetString(string key) { return GetString(key, string.Empty); }
        public static string GetString(string key, string defaultValue)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
        }

        public static void Save()
        {
            // Save only rewrites the file, which each Set has already brought up to date.
            Write();
        }
    }
}
