// The stand-in's own helper: turns a Resources file into an asset (text, JSON ScriptableObject, JSON prefab, blank art;
// a material may give its fields as JSON).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;

namespace UnityEngine
{
    internal static class AssetLoader
    {
        static readonly JsonDocumentOptions jsonOptions = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };
        static readonly Dictionary<string, string> artTypes = new Dictionary<string, string>
        {
            [".png"] = "Texture2D", [".jpg"] = "Texture2D", [".jpeg"] = "Texture2D", [".tga"] = "Texture2D", [".psd"] = "Texture2D", [".gif"] = "Texture2D", [".bmp"] = "Texture2D",
            [".wav"] = "AudioClip", [".ogg"] = "AudioClip", [".mp3"] = "AudioClip", [".aif"] = "AudioClip", [".aiff"] = "AudioClip",
            [".mat"] = "Material", [".shader"] = "Shader", [".anim"] = "AnimationClip", [".ttf"] = "Font", [".otf"] = "Font", [".fontsettings"] = "Font",
            [".mesh"] = "Mesh", [".physicmaterial"] = "PhysicMaterial", [".cubemap"] = "Cubemap", [".renderTexture"] = "RenderTexture",
        };

        internal static Object Load(string file)
        {
            string ext = Path.GetExtension(file).ToLowerInvariant(), name = Path.GetFileNameWithoutExtension(file);
            try
            {
                switch (ext)
                {
                    case ".txt": case ".xml": case ".json": case ".csv": case ".bytes": case ".html": case ".htm": case ".yaml":
                        return new TextAsset(name, File.ReadAllBytes(file));
                    // Unity keeps an .asset in its own serialized format; here the file is JSON
                    // whose "type" key names a ScriptableObject class and whose other keys set its
                    // fields.
                    case ".asset": return LoadScriptable(file, name);
                    case ".prefab": return LoadPrefab(file, name);
                    // Unlike Unity's model import, a model file gives an empty GameObject template
                    // with no mesh and no child objects.
                    case ".fbx": case ".obj": case ".dae": case ".blend": case ".3ds":
                        return new GameObject(name, true);
                }
                if (!artTypes.TryGetValue(ext, out var typeName)) return null;
                var t = EngineHost.FindType("UnityEngine." + typeName);
                if (t == null) return null;
                var art = Placeholder(t);
                art.name = name;
                if (art is Texture2D tex && new FileInfo(file).Length > 0) tex.LoadImage(File.ReadAllBytes(file));
                // A material file that is not blank holds its fields as JSON (e.g. {"m_ShaderName": "BunnyShader"}).
                if (art is Material && new FileInfo(file).Length > 0)
                    using (var doc = JsonDocument.Parse(File.ReadAllText(file), jsonOptions)) ApplyFields(art, doc.RootElement, new Context { file = file });
                return art;
            }
            catch (Exception ex) when (ex is JsonException || ex is IOException || ex is FormatException)
            {
                Debug.LogError("Resources: cannot load " + file + ": " + ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Unity imports the art's content. Here the first constructor, by fewest parameters, that
        /// does not throw is called with 2 for each int and a default for every other parameter. So
        /// an AudioClip keeps length 0, and a Texture2D(int, int) starts at 2 by 2 until LoadImage
        /// runs.
        /// </summary>
        static Object Placeholder(Type t)
        {
            foreach (var c in t.GetConstructors().OrderBy(c => c.GetParameters().Length))
            {
                var args = c.GetParameters().Select(p => p.ParameterType == typeof(int) ? 2 : p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null).ToArray();
                try { return (Object)c.Invoke(args); } catch (TargetInvocationException) { }
            }
            return (Object)RuntimeHelpers.GetUninitializedObject(t);
        }

        static Object LoadScriptable(string file, string name)
        {
            using var doc = JsonDocument.Parse(File.ReadAllText(file), jsonOptions);
            var root = doc.RootElement;
            var t = root.TryGetProperty("type", out var tp) ? EngineHost.FindType(tp.GetString()) : null;
            if (t == null || !typeof(ScriptableObject).IsAssignableFrom(t)) { Debug.LogError("Resources: " + file + ": unknown ScriptableObject type"); return null; }
            var so = (ScriptableObject)Activator.CreateInstance(t, true);
            so.name = name;
            var ctx = new Context { file = file };
            ApplyFields(so, root, ctx);
            FillUnityDefaults(so, 0);
            EngineHost.otherObjects.Add(so);
            EngineHost.Call(so, "Awake");
            EngineHost.Call(so, "OnEnable");
            return so;
        }

        class Context { public string file; public GameObject root; public readonly List<(Component comp, JsonElement json)> pending = new List<(Component, JsonElement)>(); }

        /// <summary>
        /// Unity keeps a prefab in its own serialized format; here it is a JSON tree of nodes with
        /// name, active, tag, layer, transform, components, children and an optional nested
        /// "prefab" path.
        /// </summary>
        static Object LoadPrefab(string file, string name)
        {
            using var doc = JsonDocument.Parse(File.ReadAllText(file), jsonOptions);
            var ctx = new Context { file = file };
            bool was = EngineHost.creatingTemplates;
            EngineHost.creatingTemplates = true;
            try
            {
                var root = BuildNode(doc.RootElement, null, ctx, name);
                ctx.root = root;
                // Component fields are applied only after the whole tree exists and ctx.root is
                // set, so a path reference to a node built later still resolves.
                foreach (var (comp, json) in ctx.pending) { ApplyFields(comp, json, ctx); FillUnityDefaults(comp, 0); }
                return root;
            }
            finally { EngineHost.creatingTemplates = was; }
        }

        static GameObject BuildNode(JsonElement node, Transform parent, Context ctx, string defaultName)
        {
            GameObject go;
            if (node.TryGetProperty("prefab", out var nested))
            {
                var template = Resources.Load(nested.GetString(), typeof(GameObject)) as GameObject;
                if (template == null) { Debug.LogError("Resources: " + ctx.file + ": nested prefab '" + nested.GetString() + "' not found"); template = new GameObject(nested.GetString(), true); }
                go = Cloner.Copy(template, parent, true, new Dictionary<Object, Object>());
            }
            else
            {
                go = new GameObject(defaultName, true);
                if (parent != null) go.transform.SetParent(parent, false);
            }
            foreach (var p in node.EnumerateObject())
                switch (p.Name)
                {
                    case "name": go.name = p.Value.GetString(); break;
                    case "active": go.activeSelfFlag = p.Value.GetBoolean(); break;
                    case "tag": go.tag = p.Value.GetString(); break;
                    case "layer": go.layer = p.Value.ValueKind == JsonValueKind.String ? LayerMask.NameToLayer(p.Value.GetString()) : p.Value.GetInt32(); break;
                    case "position": case "localPosition": go.transform.localPosition = (Vector3)Convert(p.Value, typeof(Vector3), ctx); break;
                    case "scale": case "localScale": go.transform.localScale = (Vector3)Convert(p.Value, typeof(Vector3), ctx); break;
                    case "rotation": case "localRotation": case "eulerAngles": case "localEulerAngles":
                        // An object with a "w" key is read as a quaternion and anything else as
                        // Euler angles, so {"y": 90} turns the node 90 degrees about y.
                        go.transform.localRotation = p.Value.TryGetProperty("w", out _) ? (Quaternion)Convert(p.Value, typeof(Quaternion), ctx)
                            : Quaternion.Euler((Vector3)Convert(p.Value, typeof(Vector3), ctx));
                        break;
                    case "components":
                        foreach (var cj in p.Value.EnumerateArray())
                        {
                            string typeName = cj.TryGetProperty("type", out var tn) ? tn.GetString() : null;
                            var t = EngineHost.FindType(typeName);
                            if (t == null || !typeof(Component).IsAssignableFrom(t)) { Debug.LogError("Resources: " + ctx.file + ": unknown component type '" + typeName + "'"); continue; }
                            var c = t == typeof(Transform) ? go.transform : go.AddComponent(t);
                            if (c != null) ctx.pending.Add((c, cj.Clone()));
                        }
                        break;
                    case "children":
                        foreach (var child in p.Value.EnumerateArray()) BuildNode(child, go.transform, ctx, "GameObject");
                        break;
                    case "prefab": break;
                    default: Debug.LogWarning("Resources: " + ctx.file + ": unknown key '" + p.Name + "'"); break;
                }
            return go;
        }

        static void ApplyFields(object target, JsonElement json, Context ctx)
        {
            foreach (var p in json.EnumerateObject())
            {
                if (p.Name == "type") continue;
                if (!SetMember(target, p.Name, p.Value, ctx))
                    Debug.LogWarning("Resources: " + ctx.file + ": " + target.GetType().Name + " has no field '" + p.Name + "'");
            }
        }

        static bool SetMember(object target, string name, JsonElement value, Context ctx)
        {
            const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (var t = target.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                var f = t.GetField(name, all);
                if (f != null && !f.IsLiteral) { f.SetValue(target, Convert(value, f.FieldType, ctx)); return true; }
                var prop = t.GetProperty(name, all);
                if (prop != null && prop.CanWrite && prop.GetIndexParameters().Length == 0) { prop.SetValue(target, Convert(value, prop.PropertyType, ctx)); return true; }
            }
            return false;
        }

        static object Convert(JsonElement v, Type t, Context ctx)
        {
            if (v.ValueKind == JsonValueKind.Null) return t.IsValueType ? Activator.CreateInstance(t) : null;
            var nullable = Nullable.GetUnderlyingType(t);
            if (nullable != null) t = nullable;
            if (t == typeof(string)) return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
            if (t.IsEnum)
                return v.ValueKind == JsonValueKind.String ? Enum.Parse(t, v.GetString(), true) : Enum.ToObject(t, v.GetInt64());
            if (t == typeof(bool)) return v.ValueKind == JsonValueKind.String ? bool.Parse(v.GetString()) : v.GetBoolean();
            if (t.IsPrimitive || t == typeof(decimal))
            {
                string s = v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
                if (t == typeof(char)) return s.Length > 0 ? s[0] : '\0';
                return System.Convert.ChangeType(double.Parse(s, System.Globalization.CultureInfo.InvariantCulture), t);
            }
            if (typeof(Object).IsAssignableFrom(t)) return v.ValueKind == JsonValueKind.String ? Reference(v.GetString(), t, ctx) : null;
            if (t.IsArray)
            {
                var items = v.ValueKind == JsonValueKind.Array ? v.EnumerateArray().ToArray() : new[] { v };
                var arr = Array.CreateInstance(t.GetElementType(), items.Length);
                for (int i = 0; i < items.Length; i++) arr.SetValue(Convert(items[i], t.GetElementType(), ctx), i);
                return arr;
            }
            if (t.IsGenericType && typeof(IList).IsAssignableFrom(t))
            {
                var list = (IList)Activator.CreateInstance(t);
                var et = t.GetGenericArguments()[0];
                foreach (var item in v.EnumerateArray()) list.Add(Convert(item, et, ctx));
                return list;
            }
            if (t == typeof(object)) return v.ValueKind == JsonValueKind.String ? v.GetString() : v.ValueKind == JsonValueKind.Number ? v.GetDouble() : v.GetRawText();
            object obj = t.IsValueType ? Activator.CreateInstance(t) : Activator.CreateInstance(t, true);
            if (t == typeof(Color) && !v.TryGetProperty("a", out _)) obj = new Color(0, 0, 0, 1);
            if (t == typeof(Color32) && !v.TryGetProperty("a", out _)) obj = new Color32(0, 0, 0, 255);
            if (v.ValueKind == JsonValueKind.Array)
            {
                var fields = t.GetFields(BindingFlags.Instance | BindingFlags.Public);
                int i = 0;
                foreach (var item in v.EnumerateArray()) if (i < fields.Length) { fields[i].SetValue(obj, Convert(item, fields[i].FieldType, ctx)); i++; }
            }
            else ApplyFields(obj, v, ctx);
            return obj;
        }

        // A reference: a path inside the same prefab from its root ("." is the root), else a Resources path.
        static Object Reference(string path, Type t, Context ctx)
        {
            if (ctx.root != null)
            {
                var tf = path == "." || path == "" ? ctx.root.transform : ctx.root.transform.Find(path.StartsWith("./") ? path.Substring(2) : path);
                if (tf != null)
                {
                    if (t.IsAssignableFrom(typeof(GameObject))) return tf.gameObject;
                    if (typeof(Component).IsAssignableFrom(t)) return tf.GetComponent(t);
                }
            }
            var asset = Resources.Load(path, t);
            if (asset == null) Debug.LogWarning("Resources: " + ctx.file + ": reference '" + path + "' (" + t.Name + ") not found");
            return asset;
        }

        // Unity's serializer never leaves a script's serialized string, array, list or [Serializable] field null.
        static void FillUnityDefaults(object obj, int depth)
        {
            if (depth > 6) return;
            foreach (var f in Cloner.SerializedFields(obj.GetType()))
            {
                if (IsStandIn(f.DeclaringType) || f.GetValue(obj) != null) continue;
                var ft = f.FieldType;
                if (ft == typeof(string)) f.SetValue(obj, "");
                else if (ft.IsArray) f.SetValue(obj, Array.CreateInstance(ft.GetElementType(), 0));
                else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(obj, Activator.CreateInstance(ft));
                else if (!typeof(Object).IsAssignableFrom(ft) && Cloner.IsCopyableClass(ft) && !IsStandIn(ft))
                {
                    var inner = Activator.CreateInstance(ft, true);
                    f.SetValue(obj, inner);
                    FillUnityDefaults(inner, depth + 1);
                }
            }
        }
        static bool IsStandIn(Type t) { var n = t.Assembly.GetName().Name; return n == "UnityEngine" || n == "Assembly-CSharp-firstpass"; }
    }
}
