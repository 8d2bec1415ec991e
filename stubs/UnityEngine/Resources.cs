// Stand-in for Unity's Resources: assets from the folders listed in EngineHost.ResourceRoots (formats: see AssetLoader).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        internal static void ClearCache() => cache.Clear();

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (string.IsNullOrEmpty(path)) return null;
            path = path.Replace('\\', '/').Trim('/');
            foreach (var file in Candidates(path))
                if (Accept(LoadFile(file), systemTypeInstance) is Object o) return o;
            return null;
        }

        public static Object[] LoadAll(string path) => LoadAll(path, typeof(Object));
        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            path = (path ?? "").Replace('\\', '/').Trim('/');
            var result = new List<Object>();
            foreach (var root in EngineHost.ResourceRoots)
            {
                string dir = Path.Combine(root, path);
                IEnumerable<string> files = Directory.Exists(dir)
                    ? Directory.GetFiles(dir, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal)
                    : Candidates(path, root);
                foreach (var f in files)
                    if (!f.EndsWith(".meta") && Accept(LoadFile(f), systemTypeInstance) is Object o && !result.Contains(o)) result.Add(o);
            }
            return result.ToArray();
        }

        static Object Accept(Object asset, Type type)
        {
            if (asset == null || type == null || type.IsInstanceOfType(asset)) return asset;
            if (asset is GameObject g && typeof(Component).IsAssignableFrom(type)) return g.GetComponent(type);
            return null;
        }

        static IEnumerable<string> Candidates(string path) => EngineHost.ResourceRoots.SelectMany(r => Candidates(path, r));
        static IEnumerable<string> Candidates(string path, string root)
        {
            int cut = path.LastIndexOf('/');
            string dir = Path.Combine(root, cut < 0 ? "" : path.Substring(0, cut)), file = path.Substring(cut + 1);
            if (!Directory.Exists(dir)) return Enumerable.Empty<string>();
            return Directory.GetFiles(dir)
                .Where(f => !f.EndsWith(".meta") && string.Equals(Path.GetFileNameWithoutExtension(f), file, StringComparison.OrdinalIgnoreCase))
                .OrderBy(f => Path.GetFileNameWithoutExtension(f) == file ? 0 : 1).ThenBy(f => f, StringComparer.Ordinal);
        }

        static Object LoadFile(string file)
        {
            string full = Path.GetFullPath(file);
            if (cache.TryGetValue(full, out var o) && Object.Alive(o)) return o;
            o = AssetLoader.Load(full);
            if (o != null) cache[full] = o;
            return o;
        }
    }
}
