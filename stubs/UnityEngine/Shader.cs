// Stand-in for Unity's Shader: only a name; Find hands out one shader object per name.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> byName = new Dictionary<string, Shader>();
        public static Shader Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            if (!byName.TryGetValue(name, out var s) || !s) byName[name] = s = new Shader { name = name };
            return s;
        }
    }
}
