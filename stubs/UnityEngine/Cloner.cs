// The stand-in's own helper: Object.Instantiate's deep copy, and the rules for which fields Unity serializes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        static readonly object Skip = new object();

        internal static Object Clone(Object original, (Vector3 pos, Quaternion rot)? placement)
        {
            if (!Object.Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is GameObject g) return CloneObject(g, placement);
            if (original is Component c)
            {
                var map = new Dictionary<Object, Object>();
                CloneObject(c.gameObject, placement, map);
                return map[c];
            }
            var copy = NewInstance(original.GetType());
            CopyFields(original, copy, new Dictionary<Object, Object> { [original] = copy });
            copy.name = original.name + "(Clone)";
            if (copy is ScriptableObject) { EngineHost.otherObjects.Add(copy); EngineHost.Call(copy, "Awake"); EngineHost.Call(copy, "OnEnable"); }
            return copy;
        }

        internal static Object NewInstance(Type t)
        {
            try { return (Object)Activator.CreateInstance(t, true); }
            catch (MissingMethodException) { return (Object)RuntimeHelpers.GetUninitializedObject(t); }
        }

        internal static GameObject CloneObject(GameObject g, (Vector3 pos, Quaternion rot)? placement, Dictionary<Object, Object> map = null)
        {
            var copy = Copy(g, null, false, map ?? new Dictionary<Object, Object>());
            copy.name = g.name + "(Clone)";
            var t = copy.transform;
            t.position = placement?.pos ?? g.transform.position;
            t.rotation = placement?.rot ?? g.transform.rotation;
            EngineHost.ActivationChanged(copy, false);
            return copy;
        }

        // Copies a hierarchy (live, or as a template outside the scene) and its components' serialized fields.
        internal static GameObject Copy(GameObject g, Transform parent, bool asTemplate, Dictionary<Object, Object> map)
        {
            var copy = Build(g, parent, asTemplate, map);
            foreach (var pair in map.ToArray())
                if (pair.Key is Component src && src is not Transform)
                {
                    CopyFields(src, pair.Value, map);
                    if (src is Behaviour b) ((Behaviour)pair.Value).enabledFlag = b.enabledFlag;
                }
            return copy;
        }

        static GameObject Build(GameObject src, Transform parent, bool asTemplate, Dictionary<Object, Object> map)
        {
            var dst = new GameObject(src.name, asTemplate) { tag = src.tag, layer = src.layer };
            dst.activeSelfFlag = src.activeSelfFlag;
            map[src] = dst; map[src.transform] = dst.transform;
            var t = dst.transform;
            if (parent != null) { parent.children.Add(t); SetParentRaw(t, parent); }
            t.localPosition = src.transform.localPosition; t.localRotation = src.transform.localRotation; t.localScale = src.transform.localScale;
            foreach (var c in src.components.ToArray())
                if (c is not Transform && Object.Alive(c)) map[c] = Component.Create(c.GetType(), dst);
            foreach (var child in src.transform.children.ToArray()) Build(child.go, t, asTemplate, map);
            return dst;
        }
        static readonly FieldInfo parentField = typeof(Transform).GetField("parentTf", BindingFlags.Instance | BindingFlags.NonPublic);
        static void SetParentRaw(Transform t, Transform parent) => parentField.SetValue(t, parent);

        internal static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth = 0)
        {
            foreach (var f in SerializedFields(src.GetType()))
            {
                var v = CopyValue(f.GetValue(src), map, depth);
                if (v != Skip) f.SetValue(dst, v);
            }
        }

        static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out var r) ? r : o;
            var t = v.GetType();
            // Unity's Instantiate deep-copies a struct's serialized fields and remaps its Object
            // references to the clones. Here any struct is returned as one value, so lists or
            // classes inside it stay shared, and its Object references still point at the original
            // hierarchy.
            if (t.IsPrimitive || t.IsEnum || v is string || t.IsValueType) return v;
            if (depth > 8) return Skip;
            if (t.IsArray && t.GetArrayRank() == 1)
            {
                var a = (Array)v;
                var res = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) { var e = CopyValue(a.GetValue(i), map, depth + 1); if (e != Skip) res.SetValue(e, i); }
                return res;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var res = (IList)Activator.CreateInstance(t);
                foreach (var item in (IList)v) { var e = CopyValue(item, map, depth + 1); res.Add(e == Skip ? null : e); }
                return res;
            }
            if (!IsCopyableClass(t)) return Skip;
            var copy = Activator.CreateInstance(t, true) ?? RuntimeHelpers.GetUninitializedObject(t);
            CopyFields(v, copy, map, depth + 1);
            return copy;
        }

        static bool IsStandIn(Type t) { var n = t.Assembly.GetName().Name; return n == "UnityEngine" || n == "Assembly-CSharp-firstpass"; }

        internal static bool IsCopyableClass(Type t) =>
            t.IsClass && !t.IsAbstract && !typeof(Delegate).IsAssignableFrom(t) && !typeof(Object).IsAssignableFrom(t)
            && (t.IsDefined(typeof(SerializableAttribute), false) || IsStandIn(t))
            && (!t.IsGenericType || IsStandIn(t)) && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;

        // Unity's rule for script fields: public or [SerializeField], not [NonSerialized], static or readonly.
        // The stand-ins (engine and plug-ins) keep state in private fields and auto-properties, so all their fields count.
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
        internal static FieldInfo[] SerializedFields(Type type)
        {
            if (fieldCache.TryGetValue(type, out var fs)) return fs;
            var list = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(object) && t != typeof(MonoBehaviour) && t != typeof(Behaviour)
                 && t != typeof(Component) && t != typeof(Object) && t != typeof(ScriptableObject); t = t.BaseType)
            {
                bool lenient = IsStandIn(t);
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (!lenient && !f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
                    if (!lenient && !IsSerializableType(f.FieldType)) continue;
                    list.Add(f);
                }
            }
            return fieldCache[type] = list.ToArray();
        }

        internal static bool IsSerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializableElement(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializableElement(t.GetGenericArguments()[0]);
            if (t.IsValueType) return t.Assembly == typeof(Object).Assembly || t.IsDefined(typeof(SerializableAttribute), false);
            return IsCopyableClass(t);
        }
        static bool IsSerializableElement(Type t) =>
            !t.IsArray && !(t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) && IsSerializableType(t);
    }
}
