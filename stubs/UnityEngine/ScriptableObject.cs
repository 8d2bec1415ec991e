// Stand-in for Unity's ScriptableObject: a data asset owned by the engine.
using System;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static ScriptableObject CreateInstance(Type type)
        {
            if (type == null || !typeof(ScriptableObject).IsAssignableFrom(type) || type.IsAbstract) return null;
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            EngineHost.otherObjects.Add(so);
            EngineHost.Call(so, "Awake");
            EngineHost.Call(so, "OnEnable");
            return so;
        }
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
    }
}
