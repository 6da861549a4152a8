// Stand-in for the Unity engine: Resources.Load from the Resources folder beside the program, and TextAsset.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
    }

    /// <summary>
    /// Finds path + any extension in the Resources folder: .txt is a TextAsset, .prefab a GameObject
    /// template, .mat a Material, .png a Sprite, .wav .ogg .mp3 an AudioClip; each is loaded once.
    /// A prefab lists its objects one a line: "&lt;path&gt;: &lt;Component&gt; ...", where "." is the
    /// root and "A" or "A/B" are child objects created in order; "Component(prop=value,...)" sets
    /// simple public fields or properties; lines starting with # are comments.
    /// </summary>
    public static class Resources
    {
        static readonly string root = Path.Combine(AppContext.BaseDirectory, "Resources");
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static Object Load(string path) => Load<Object>(path);

        public static T Load<T>(string path) where T : Object
        {
            string dir = Path.Combine(root, Path.GetDirectoryName(path)), name = Path.GetFileName(path);
            if (!Directory.Exists(dir)) return null;
            foreach (string file in Directory.GetFiles(dir).Where(f => Path.GetFileNameWithoutExtension(f) == name).OrderBy(f => f, StringComparer.Ordinal))
            {
                if (!loaded.TryGetValue(file, out Object asset)) loaded[file] = asset = Read(file, name);
                if (asset is T t) return t;
            }
            return null;
        }

        static Object Read(string file, string name)
        {
            switch (Path.GetExtension(file))
            {
                case ".txt": return new TextAsset(File.ReadAllText(file)) { name = name };
                case ".prefab": return Prefab(file, name);
                case ".mat": return new Material(name);
                case ".png": return new Sprite { name = name };
                case ".wav": case ".ogg": case ".mp3": return new AudioClip { name = name };
                default: return null;
            }
        }

        static GameObject Prefab(string file, string name)
        {
            GameObject prefab = new GameObject(name, false);
            foreach (string line in File.ReadAllLines(file).Select(l => l.Trim()).Where(l => l.Length > 0 && !l.StartsWith("#")))
            {
                int colon = line.IndexOf(':');
                string path = line.Substring(0, colon).Trim();
                GameObject g = prefab;
                if (path != ".") foreach (string part in path.Split('/')) g = Child(g, part);
                foreach (Match m in Regex.Matches(line.Substring(colon + 1), @"(\w+)(?:\(([^)]*)\))?"))
                {
                    Type type = typeof(Object).Assembly.GetTypes().First(t => t.Name == m.Groups[1].Value && typeof(Component).IsAssignableFrom(t));
                    Component c = g.Attach((Component)Activator.CreateInstance(type, true));
                    foreach (string set in m.Groups[2].Value.Split(',', StringSplitOptions.RemoveEmptyEntries))
                    {
                        string[] kv = set.Split('=');
                        PropertyInfo p = type.GetProperty(kv[0].Trim());
                        FieldInfo f = type.GetField(kv[0].Trim());
                        object value = Convert.ChangeType(kv[1].Trim(), p?.PropertyType ?? f.FieldType, CultureInfo.InvariantCulture);
                        if (p != null) p.SetValue(c, value); else f.SetValue(c, value);
                    }
                }
            }
            return prefab;
        }

        static GameObject Child(GameObject parent, string name)
        {
            foreach (Transform t in parent.transform.children) if (t.name == name) return t.gameObject;
            GameObject g = new GameObject(name, false);
            g.transform.SetParent(parent.transform, false);
            return g;
        }
    }
}
