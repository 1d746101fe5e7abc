// Stand-in for the Unity engine (UnityEngine).
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        byte[] data;
        public TextAsset() : this("") { }
        public TextAsset(string text) { data = Encoding.UTF8.GetBytes(text ?? ""); }
        internal TextAsset(byte[] bytes, string name) { data = bytes; this.name = name; }
        public byte[] bytes => data;
        public string text
        {
            get
            {
                var s = Encoding.UTF8.GetString(data);
                return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
            }
        }
        public override string ToString() => text;
    }

    /// <summary>Reads from the Resources folder beside the running program: Resources/&lt;path&gt;.&lt;any extension&gt;.</summary>
    public static class Resources
    {
        public static string root => Path.Combine(AppContext.BaseDirectory, "Resources");

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path) => Load(path, typeof(Object));

        public static Object Load(string path, Type type)
        {
            string name = Path.GetFileName(path);
            // Art is not shipped: sprites and textures load as blank ones made in code.
            if (type == typeof(Sprite)) return Sprite.Blank(name);
            if (type == typeof(Texture2D) || type == typeof(Texture)) return new Texture2D(4, 4) { name = name };
            string dir = Path.GetDirectoryName(Path.Combine(root, path));
            // Any other requested type, such as a prefab or an audio clip, gives null here, where
            // Unity would load that asset; a file is only ever read as a TextAsset.
            if (!type.IsAssignableFrom(typeof(TextAsset)) || !Directory.Exists(dir)) return null;
            foreach (var f in Directory.GetFiles(dir, name + ".*"))
                if (Path.GetFileNameWithoutExtension(f) == name && !f.EndsWith(".meta"))
                    return new TextAsset(File.ReadAllBytes(f), name);
            return null;
        }
    }
}
