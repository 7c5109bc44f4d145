// Stand-in for the Unity engine (UnityEngine): PlayerPrefs, kept in a file under persistentDataPath, written for this project.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    // Each value is saved with its kind ("i", "f" or "s"); the file is read on first use and written on every change.
    public static class PlayerPrefs
    {
        static Dictionary<string, string[]> values;
        static string loadedFrom;

        static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
        }

        static Dictionary<string, string[]> Values
        {
            get
            {
                string path = FilePath;
                if (values is null || loadedFrom != path)
                {
                    loadedFrom = path;
                    values = File.Exists(path)
                        ? JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(path))
                        : new Dictionary<string, string[]>();
                }
                return values;
            }
        }

        static void Set(string key, string kind, string value)
        {
            Values[key] = new[] { kind, value };
            Save();
        }

        static string Get(string key, string kind)
        {
            return Values.TryGetValue(key, out string[] v) && v[0] == kind ? v[1] : null;
        }

        public static void SetInt(string key, int value)
        {
            Set(key, "i", value.ToString(CultureInfo.InvariantCulture));
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            string v = Get(key, "i");
            return v is null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture);
        }

        public static void Save()
        {
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
        }
    }
}
