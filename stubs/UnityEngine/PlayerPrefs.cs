// Stand-in for the Unity engine: PlayerPrefs kept in a file, so progress lasts between runs.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        /// <summary>Set by the host. Loaded on first use and written on every change.</summary>
        public static string FilePath;
        static Dictionary<string, int> values;

        /// <summary>One line per key: the key, a tab, the value.</summary>
        static Dictionary<string, int> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, int>();
                if (File.Exists(FilePath))
                    foreach (string line in File.ReadAllLines(FilePath))
                    {
                        int tab = line.LastIndexOf('\t');
                        values[line.Substring(0, tab)] = int.Parse(line.Substring(tab + 1));
                    }
                return values;
            }
        }

        public static int GetInt(string key) => Values.TryGetValue(key, out int v) ? v : 0;
        public static void SetInt(string key, int value) { Values[key] = value; Write(); }
        public static void DeleteAll() { Values.Clear(); Write(); }

        static void Write()
        {
            File.WriteAllLines(FilePath, values.Select(kv => kv.Key + "\t" + kv.Value));
        }
    }
}
