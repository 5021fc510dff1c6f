// Stand-in for UnityEngine.PlayerPrefs: key/value preferences kept in playerprefs.json under
// Application.persistentDataPath, read on first use and written on every change.
// File format: {"int":{"key":1}, "float":{"key":0.5}, "string":{"key":"text"}}.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Persistent int, float and string values by key; a key holds one type at a time.
    /// </summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, object> values;

        private static string FilePath
        {
            // Unlike this stub, Unity keeps preferences in a platform store, such as the registry
            // on Windows, rather than in a JSON file under persistentDataPath.
            get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); }
        }

        private static Dictionary<string, object> Values
        {
            get
            {
                if (values == null)
                {
                    values = Read();
                }
                return values;
            }
        }

        private static Dictionary<string, object> Read()
        {
            Dictionary<string, object> read = new Dictionary<string, object>();
            string path = FilePath;
            if (!File.Exists(path))
            {
                return read;
            }
            using (JsonDocument document = JsonDocument.Parse(File.ReadAllText(path)))
            {
                foreach (JsonProperty section in document.RootElement.EnumerateObject())
                {
                    foreach (JsonProperty entry in section.Value.EnumerateObject())
                    {
                        if (section.Name == "int")
                        {
                            read[entry.Name] = entry.Value.GetInt32();
                        }
                        else if (section.Name == "float")
                        {
                            read[entry.Name] = entry.Value.GetSingle();
                        }
                        else
                        {
                            read[entry.Name] = entry.Value.GetString();
                        }
                    }
                }
            }
            return read;
        }

        /// <summary>
        /// Writes all values to the file.
        /// </summary>
        public static void Save()
        {
            Dictionary<string, Dictionary<string, object>> sections = new Dictionary<string, Dictionary<string, object>>
            {
                { "int", new Dictionary<string, object>() },
                { "float", new Dictionary<string, object>() },
                { "string", new Dictionary<string, object>() }
            };
            foreach (KeyValuePair<string, object> pair in Values)
            {
                string section = pair.Value is int ? "int" : pair.Value is float ? "float" : "string";
                sections[section][pair.Key] = pair.Value;
            }
            File.WriteAllText(FilePath, JsonSerializer.Serialize(sections));
        }

        private static void Set(string key, object value)
        {
            Values[key] = value;
            // This stub writes the whole file on every set. Unity keeps changes in memory and
            // writes them to disk only on Save or when the application quits.
            Save();
        }

        private static T Get<T>(string key, T defaultValue)
        {
            object value;
            return Values.TryGetValue(key, out value) && value is T ? (T)value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Set(key, value);
        }

        public static int GetInt(string key)
        {
            return Get(key, 0);
        }

        public static int GetInt(string key, int defaultValue)
        {
            return Get(key, defaultValue);
        }

        public static void SetFloat(string key, float value)
        {
            Set(key, value);
        }

        public static float GetFloat(string key)
        {
            return Get(key, 0f);
        }

        public static float GetFloat(string key, float defaultValue)
        {
            return Get(key, defaultValue);
        }

        public static void SetString(string key, string value)
        {
            Set(key, value ?? string.Empty);
        }

        public static string GetString(string key)
        {
            return Get(key, string.Empty);
        }

        public static string GetString(string key, string defaultValue)
        {
            return Get(key, defaultValue);
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        /// <summary>
        /// Forgets the values in memory so the next use reads the file again.
        /// </summary>
        internal static void Forget()
        {
            values = null;
        }
    }
}
