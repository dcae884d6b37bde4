// Stand-in for Unity's UnityEngine.Resources: reads the Resources/ folder beside the running assembly (not the real engine).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        internal static readonly Dictionary<(string, Type), Object> cache = new Dictionary<(string, Type), Object>();
        static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
        internal static Object Load(string path, Type type)
        {
            if (cache.TryGetValue((path, type), out var found) && found) return found;
            var full = Path.Combine(Root, path);
            var dir = Path.GetDirectoryName(full);
            string File(params string[] exts) => !Directory.Exists(dir) ? null :
                Directory.GetFiles(dir, Path.GetFileName(full) + ".*").Where(f => exts.Length == 0 || exts.Contains(Path.GetExtension(f))).OrderBy(f => f).FirstOrDefault();
            Object asset = null;
            if (type == typeof(GameObject))
            {
                var file = File(".layout");
                if (file != null) asset = Layout.Build(System.IO.File.ReadAllText(file), Path.GetFileName(full));
            }
            else if (type == typeof(TextAsset))
            {
                var file = File(".json", ".txt");
                if (file != null) asset = new TextAsset { bytes = System.IO.File.ReadAllBytes(file) };
            }
            else if (File() != null)
                asset = type == typeof(Texture2D) || type == typeof(Texture) ? new Texture2D(0, 0) : (Object)Activator.CreateInstance(type, true);
            if (asset == null) return null;
            asset.name = Path.GetFileName(full);
            return cache[(path, type)] = asset;
        }
    }
}
