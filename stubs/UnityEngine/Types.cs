// Stand-in for Unity's UnityEngine.Types: a type by name from an assembly given by name.
using System;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Types
    {
        public static Type GetType(string typeName, string assemblyName)
        {
            var asm = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name == assemblyName);
            if (asm == null) { try { asm = Assembly.Load(assemblyName); } catch { return null; } }
            return asm.GetType(typeName, false);
        }
    }
}
