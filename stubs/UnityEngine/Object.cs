// Stand-in for Unity's Object: base of everything the engine owns; "null" once destroyed.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        readonly int instanceId = --nextId;
        internal bool destroyed;
        string objName = "";

        public virtual string name { get => objName; set => objName = value; }
        public override string ToString() => name + " (" + GetType().FullName + ")";
        public override bool Equals(object o) => ReferenceEquals(this, o) || o == null && destroyed;
        public override int GetHashCode() => instanceId;

        internal static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static implicit operator bool(Object o) => Alive(o);
        public static bool operator ==(Object a, Object b)
        {
            bool an = !Alive(a), bn = !Alive(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);

        public static Object Instantiate(Object original) => Cloner.Clone(original, null);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Cloner.Clone(original, (position, rotation));
        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original, null);

        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t)
        {
            if (!Alive(obj)) return;
            if (t <= 0f) EngineHost.pendingDestroys.Add(obj);
            else EngineHost.delayedDestroys.Add((obj, Time.time + t));
        }
        public static void DestroyImmediate(Object obj) => EngineHost.DestroyNow(obj);

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            // The flag is set on any GameObject, even a child. Unity applies DontDestroyOnLoad
            // only to root objects and warns otherwise.
            if (go != null) go.keepOnLoad = true;
        }

        public static Object FindObjectOfType(Type type) => FindAll(type).FirstOrDefault();
        public static T FindObjectOfType<T>() where T : Object => (T)FindAll(typeof(T)).FirstOrDefault();
        public static Object[] FindObjectsOfType(Type type) => FindAll(type).ToArray();
        public static T[] FindObjectsOfType<T>() where T : Object => FindAll(typeof(T)).Cast<T>().ToArray();

        static IEnumerable<Object> FindAll(Type type)
        {
            foreach (var go in EngineHost.liveObjects.ToArray())
            {
                if (!Alive(go) || !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) yield return go;
                foreach (var c in go.components.ToArray())
                    if (Alive(c) && type.IsInstanceOfType(c)) yield return c;
            }
            foreach (var so in EngineHost.otherObjects.ToArray())
                if (Alive(so) && type.IsInstanceOfType(so)) yield return so;
        }
    }
}
