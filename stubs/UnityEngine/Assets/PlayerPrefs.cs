// Stand-in for UnityEngine's PlayerPrefs (engine not available here): typed int/float/string values
// by key, kept in the file at `PlayerPrefs.FilePath` (null = memory only). The file is read on
// first use and rewritten after every change (and on Save), one value a line:
// "<i|f|s><TAB><key><TAB><value>" with \\, \t, \n and \r escaped.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity's PlayerPrefs, this stub has no GetFloat, SetFloat or DeleteKey, so float
    /// values read from the file are kept and written back but cannot be read or set through it; it
    /// also writes the file after every Set and DeleteAll, where Unity writes to disk on Save or
    /// when the application quits.
    /// </summary>
    public static class PlayerPrefs
    {
        private static readonly object gate = new object();
        private static Dictionary<string, object> values;
        private static string filePath;

        /// <summary>The file that holds the values; setting it drops what is in memory, so the
        /// next use reads the new file.</summary>
        public static string FilePath
        {
            get { return filePath; }
            set
            {
                lock (gate)
                {
                    filePath = value;
                    values = null;
                }
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            object v = Get(key);
            return v is int ? (int)v : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            object v = Get(key);
            return v is string ? (string)v : defaultValue;
        }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value ?? string.Empty); }

        public static bool HasKey(string key)
        {
            lock (gate) return Values.ContainsKey(key);
        }

        public static void DeleteAll()
        {
            lock (gate)
            {
                Values.Clear();
                Write();
            }
        }

        public static void Save()
        {
            lock (gate)
            {
                if (values != null) Write();
            }
        }

        private static object Get(string key)
        {
            lock (gate)
            {
                object v;
                return key != null && Values.TryGetValue(key, out v) ? v : null;
            }
        }

        private static void Set(string key, object value)
        {
            if (key == null) throw new ArgumentNullException("key");
            lock (gate)
            {
                Values[key] = value;
                Write();
            }
        }

        private static Dictionary<string, object> Values
        {
            get
            {
                if (values == null) values = Read();
                return values;
            }
        }

        private static Dictionary<string, object> Read()
        {
            Dictionary<string, object> d = new Dictionary<string, object>();
            if (string.IsNullOrEmpty(filePath) || !File.Exists(filePath)) return d;
            foreach (string line in File.ReadAllLines(filePath, Encoding.UTF8))
            {
                string[] parts = line.Split('\t');
                if (parts.Length != 3) continue;
                string key = Unescape(parts[1]);
                string text = Unescape(parts[2]);
                int i;
                float f;
                if (parts[0] == "i" && int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out i)) d[key] = i;
                else if (parts[0] == "f" && float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out f)) d[key] = f;
                else if (parts[0] == "s") d[key] = text;
            }
            return d;
        }

        private static void Write()
        {
            if (string.IsNullOrEmpty(filePath)) return;
            StringBuilder sb = new StringBuilder();
            List<string> keys = new List<string>(values.Keys);
            keys.Sort(StringComparer.Ordinal);
            foreach (string key in keys)
            {
                object v = values[key];
                string kind = v is int ? "i" : v is float ? "f" : "s";
                string text = v is float ? ((float)v).ToString("R", CultureInfo.InvariantCulture)
                    : Convert.ToString(v, CultureInfo.InvariantCulture);
                sb.Append(kind).Append('\t').Append(Escape(key)).Append('\t').Append(Escape(text)).Append('\n');
            }
            string full = Path.GetFullPath(filePath);
            string dir = Path.GetDirectoryName(full);
            if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
            string temp = full + ".tmp";
            File.WriteAllText(temp, sb.ToString(), new UTF8Encoding(false));
            File.Move(temp, full, true);
        }

        private static string Escape(string s)
        {
            return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        }

        private static string Unescape(string s)
        {
            if (s.IndexOf('\\') < 0) return s;
            StringBuilder sb = new StringBuilder(s.Length);
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '\\' && i + 1 < s.Length)
                {
                    char n = s[++i];
                    sb.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
                }
                else sb.Append(c);
            }
            return sb.ToString();
        }
    }
}
