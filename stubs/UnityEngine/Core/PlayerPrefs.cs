// Stand-in for the Unity engine (not Unity's code): PlayerPrefs, kept in <persistentDataPath>/playerprefs.txt.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// Key/value settings kept in the file playerprefs.txt of Application.persistentDataPath: loaded on first use,
    /// written on every Set and on Save. A line per key: "type&lt;TAB&gt;key&lt;TAB&gt;value" (i or s; \\, \t, \n escaped).
    /// </summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, KeyValuePair<char, string>> values;

        static string FilePath
        {
            // Unity keeps PlayerPrefs in platform storage (the registry on Windows, a plist on
            // macOS), not in a text file under persistentDataPath.
            get { return Path.Combine(Application.persistentDataPath, "playerprefs.txt"); }
        }

        static Dictionary<string, KeyValuePair<char, string>> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, KeyValuePair<char, string>>();
                    if (File.Exists(FilePath))
                    {
                        foreach (string line in File.ReadAllLines(FilePath))
                        {
                            string[] parts = line.Split('\t');
                            if (parts.Length == 3 && parts[0].Length == 1)
                            {
                                values[Unescape(parts[1])] = new KeyValuePair<char, string>(parts[0][0], Unescape(parts[2]));
                            }
                        }
                    }
                }
                return values;
            }
        }

        static string Escape(string s)
        {
            return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        }

        static string Unescape(string s)
        {
            StringBuilder b = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '\\' && i + 1 < s.Length)
                {
                    char c = s[++i];
                    b.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
                }
                else
                {
                    b.Append(s[i]);
                }
            }
            return b.ToString();
        }

        static void Set(string key, char type, string value)
        {
            Values[key] = new KeyValuePair<char, string>(type, value);
            // Every Set writes the whole file at once; Unity keeps changes in memory and writes
            // them to disk on Save or when the application quits.
            Save();
        }

        static bool TryGet(string key, char type, out string value)
        {
            value = null;
            if (Values.TryGetValue(key, out KeyValuePair<char, string> v) && v.Key == type)
            {
                value = v.Value;
                return true;
            }
            return false;
        }

        public static void SetInt(string key, int value)
        {
            Set(key, 'i', value.ToString(CultureInfo.InvariantCulture));
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return TryGet(key, 'i', out string s) ? int.Parse(s, CultureInfo.InvariantCulture) : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Set(key, 's', value ?? "");
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return TryGet(key, 's', out string s) ? s : defaultValue;
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        /// <summary>Writes every key to the file.</summary>
        public static void Save()
        {
            StringBuilder b = new StringBuilder();
            foreach (KeyValuePair<string, KeyValuePair<char, string>> pair in Values)
            {
                b.Append(pair.Value.Key).Append('\t').Append(Escape(pair.Key)).Append('\t').Append(Escape(pair.Value.Value)).Append('\n');
            }
            File.WriteAllText(FilePath, b.ToString());
        }

        /// <summary>Forgets what was loaded; the file is read again on next use.</summary>
        internal static void Forget()
        {
            values = null;
        }
    }
}
