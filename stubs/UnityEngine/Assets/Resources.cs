// Stand-in for UnityEngine's Resources and TextAsset (engine not available here): loads assets by
// path (no extension) from the folder `Resources.Root`; the file's extension decides what it gives
// (a .view is a prefab, see ViewLoader.cs for that format and the list of file kinds). Each file
// is read once: later loads give the same object. A missing path gives null (LoadAll: empty).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        private readonly byte[] data;
        private string decoded;

        public TextAsset() : this(string.Empty)
        {
        }

        public TextAsset(string text)
        {
            decoded = text ?? string.Empty;
            data = new UTF8Encoding(false).GetBytes(decoded);
        }

        internal TextAsset(string name, byte[] bytes)
        {
            this.name = name;
            data = bytes ?? new byte[0];
        }

        public string text
        {
            get
            {
                if (decoded == null) decoded = Decode(data);
                return decoded;
            }
        }

        internal static string Decode(byte[] bytes)
        {
            string s = Encoding.UTF8.GetString(bytes);
            return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
        }
    }

    public static class Resources
    {
        private static readonly string[] Order = { ".view", ".json", ".sprites", ".audio" };
        private static readonly Dictionary<string, object> cache = new Dictionary<string, object>();
        private static string root;

        /// <summary>The Resources folder. Default: the nearest folder named Resources found walking
        /// up from the current directory, then from the program's folder. Setting it empties the cache.</summary>
        public static string Root
        {
            get
            {
                if (root == null) root = FindDefaultRoot();
                return root;
            }
            set
            {
                root = value;
                cache.Clear();
            }
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            Type type = systemTypeInstance ?? typeof(Object);
            string dir, file;
            if (path == null) return null;
            if (Split(path, out dir, out file) && file.Length > 0)
            {
                foreach (string f in FilesNamed(dir, file))
                {
                    foreach (Object o in AssetsOf(f))
                    {
                        Object match = Pick(o, type);
                        if (match != null) return match;
                    }
                }
            }
            if (type.IsAssignableFrom(typeof(Sprite)))
            {
                // A sprite named in an atlas: "Dir/Atlas/Name" (Atlas.sprites) or "Dir/Name" (any .sprites file in Dir).
                string p = path.Replace('\\', '/').Trim('/');
                int slash = p.LastIndexOf('/');
                string name = p.Substring(slash + 1);
                foreach (Object o in AtlasSprites(slash < 0 ? string.Empty : p.Substring(0, slash)))
                    if (o.name == name) return o;
            }
            return null;
        }

        /// <summary>The full path of the file at a Resources path with the given extension, or null.</summary>
        internal static string FindFile(string path, string extension)
        {
            string dir, file;
            if (path == null || !Split(path, out dir, out file) || file.Length == 0) return null;
            string found = FilesNamed(dir, file).Find(f => f.EndsWith(extension, StringComparison.OrdinalIgnoreCase));
            return found == null ? null : Path.GetFullPath(found);
        }

        private static IEnumerable<Object> AtlasSprites(string path)
        {
            string dir, file;
            if (!Split(path, out dir, out file)) yield break;
            string folder = file.Length == 0 ? dir : FindEntry(dir, file, true);
            List<string> files = folder != null ? new List<string>(Directory.GetFiles(folder, "*.sprites")) : FilesNamed(dir, file);
            files.Sort(StringComparer.Ordinal);
            foreach (string f in files)
            {
                if (!f.EndsWith(".sprites", StringComparison.OrdinalIgnoreCase)) continue;
                foreach (Object o in AssetsOf(f)) yield return o;
            }
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            Object[] all = LoadAll(path, typeof(T));
            T[] result = new T[all.Length];
            for (int i = 0; i < all.Length; i++) result[i] = (T)all[i];
            return result;
        }

        /// <summary>Everything of the type in the file at path, or in the folder at path (not its subfolders).</summary>
        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            Type type = systemTypeInstance ?? typeof(Object);
            List<Object> found = new List<Object>();
            string dir, file;
            if (Split(path, out dir, out file))
            {
                string folder = file.Length == 0 ? dir : FindEntry(dir, file, true);
                List<string> files = new List<string>();
                if (folder != null)
                {
                    files.AddRange(Directory.GetFiles(folder));
                    files.Sort(StringComparer.Ordinal);
                }
                else files.AddRange(FilesNamed(dir, file));
                foreach (string f in files)
                {
                    foreach (Object o in AssetsOf(f))
                    {
                        if (type.IsInstanceOfType(o)) found.Add(o);
                        else if (o is GameObject && typeof(Component).IsAssignableFrom(type))
                            found.AddRange(((GameObject)o).GetComponentsInChildren(type, true));
                    }
                }
            }
            Object[] result = (Object[])Array.CreateInstance(type, found.Count);
            for (int i = 0; i < found.Count; i++) result[i] = found[i];
            return result;
        }

        /// <summary>Frees an asset's data, which the engine reads again when the asset is next used;
        /// here the object is its data, so it stays as it is.</summary>
        public static void UnloadAsset(Object assetToUnload)
        {
        }

        private static Object Pick(Object o, Type type)
        {
            if (type.IsInstanceOfType(o)) return o;
            if (o is GameObject && typeof(Component).IsAssignableFrom(type)) return ((GameObject)o).GetComponent(type);
            return null;
        }

        /// <summary>Splits "A/B/C" into the full folder of A/B (case-insensitively resolved) and "C".</summary>
        private static bool Split(string path, out string dir, out string file)
        {
            dir = null;
            file = null;
            string rootDir = Root;
            if (path == null || rootDir == null) return false;
            string[] parts = path.Replace('\\', '/').Trim('/').Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            dir = rootDir;
            for (int i = 0; i < parts.Length - 1; i++)
            {
                dir = FindEntry(dir, parts[i], true);
                if (dir == null) return false;
            }
            file = parts.Length > 0 ? parts[parts.Length - 1] : string.Empty;
            return true;
        }

        /// <summary>The sub-folder (or file) of dir named name, exactly or ignoring case.</summary>
        private static string FindEntry(string dir, string name, bool folder)
        {
            if (!Directory.Exists(dir)) return null;
            string exact = Path.Combine(dir, name);
            if (folder ? Directory.Exists(exact) : File.Exists(exact)) return exact;
            foreach (string e in folder ? Directory.GetDirectories(dir) : Directory.GetFiles(dir))
                if (string.Equals(Path.GetFileName(e), name, StringComparison.OrdinalIgnoreCase)) return e;
            return null;
        }

        /// <summary>Files of dir whose name without its extension is `name`, in extension order.</summary>
        private static List<string> FilesNamed(string dir, string name)
        {
            List<string> result = new List<string>();
            if (!Directory.Exists(dir)) return result;
            foreach (bool ignoreCase in new[] { false, true })
            {
                foreach (string ext in Order)
                {
                    foreach (string f in Directory.GetFiles(dir, "*" + ext))
                    {
                        if (!string.Equals(Path.GetExtension(f), ext, StringComparison.OrdinalIgnoreCase)) continue;
                        string n = Path.GetFileNameWithoutExtension(f);
                        if (string.Equals(n, name, ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal)
                            && !result.Contains(f))
                            result.Add(f);
                    }
                }
                if (result.Count > 0) break;
            }
            return result;
        }

        /// <summary>The assets made from one file (read once and kept).</summary>
        private static Object[] AssetsOf(string file)
        {
            string key = Path.GetFullPath(file);
            object cached;
            if (cache.TryGetValue(key, out cached)) return (Object[])cached;
            string name = Path.GetFileNameWithoutExtension(file);
            string ext = Path.GetExtension(file).ToLowerInvariant();
            Object[] made;
            try
            {
                if (ext == ".view")
                {
                    // Kept before it is filled, so a view can name itself or be named in a cycle.
                    made = new Object[1];
                    cache[key] = made;
                    made[0] = ViewLoader.Load(file, name, prefab => made[0] = prefab);
                    if (made[0] == null) made = new Object[0];
                }
                else if (ext == ".sprites")
                {
                    List<Object> sprites = new List<Object>();
                    foreach (string raw in File.ReadAllLines(file))
                    {
                        string line = raw.Trim();
                        if (line.Length == 0 || line.StartsWith("#")) continue;
                        string[] p = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                        int w = p.Length > 2 ? Int(p[1], 0) : 0, h = p.Length > 2 ? Int(p[2], 0) : 0;
                        sprites.Add(Sprite.Named(p[0], w, h));
                    }
                    made = sprites.ToArray();
                }
                else if (ext == ".audio")
                {
                    string text = File.ReadAllText(file).Trim();
                    float len;
                    if (!float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out len)) len = 1f;
                    made = new Object[] { new AudioClip(name, len) };
                }
                else made = new Object[] { new TextAsset(name, File.ReadAllBytes(file)) };
            }
            catch (Exception ex)
            {
                Debug.LogError("Resources: cannot read " + file + ": " + ex.Message);
                made = new Object[0];
            }
            cache[key] = made;
            return made;
        }

        private static int Int(string s, int fallback)
        {
            int v;
            return int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : fallback;
        }

        private static string FindDefaultRoot()
        {
            foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
            {
                for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
                {
                    string candidate = Path.Combine(d.FullName, "Resources");
                    if (Directory.Exists(candidate)) return candidate;
                }
            }
            return null;
        }
    }
}
