// Stand-in for Easy Save 2 (ES2): real saving and loading of "file?tag=name" paths, as JSON files.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using UnityEngine;

// Paths are relative to Application.persistentDataPath (or absolute). A file holds a JSON object of tag -> value
// (an untagged save fills the whole file under the key ""). SaveImage/LoadImage use plain PNG files.
public static class ES2
{
    static readonly JsonSerializerOptions Readable = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

    public static void Save<T>(T data, string path) => Write(path, ToNode(data));
    public static void Save<T>(T[] data, string path) => Write(path, ToNode(data));
    public static void Save<T>(List<T> data, string path) => Write(path, ToNode(data));
    public static void Save<TKey, TValue>(Dictionary<TKey, TValue> data, string path) => Write(path, ToNode(data));

    public static T Load<T>(string path) => (T)FromNode(Read(path), typeof(T));
    public static T[] LoadArray<T>(string path) => (T[])FromNode(Read(path), typeof(T[]));
    public static List<T> LoadList<T>(string path) => (List<T>)FromNode(Read(path), typeof(List<T>));
    public static Dictionary<TKey, TValue> LoadDictionary<TKey, TValue>(string path) =>
        (Dictionary<TKey, TValue>)FromNode(Read(path), typeof(Dictionary<TKey, TValue>));

    public static bool Exists(string path)
    {
        Split(path, out string file, out string tag);
        if (!File.Exists(file)) return false;
        return tag == null || (ReadFile(file)?.ContainsKey(tag) ?? false);
    }

    public static Texture2D LoadImage(string path)
    {
        Split(path, out string file, out _);
        var tex = new Texture2D(2, 2);
        if (!tex.LoadImage(File.ReadAllBytes(file))) throw new IOException("ES2: " + file + " is not a PNG image");
        return tex;
    }

    public static void SaveImage(Texture2D texture, string path)
    {
        Split(path, out string file, out _);
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        File.WriteAllBytes(file, texture.EncodeToPNG());
    }

    // path -> full file name and tag (null when the path names the whole file)
    static void Split(string path, out string file, out string tag)
    {
        tag = null;
        int q = path.IndexOf('?');
        if (q >= 0)
        {
            foreach (string p in path.Substring(q + 1).Split('&'))
                if (p.StartsWith("tag=")) tag = Uri.UnescapeDataString(p.Substring(4));
            path = path.Substring(0, q);
        }
        file = Path.IsPathRooted(path) ? path : Path.Combine(Application.persistentDataPath, path);
    }

    static JsonObject ReadFile(string file)
    {
        try { return JsonNode.Parse(File.ReadAllText(file)) as JsonObject; }
        catch (Exception) { return null; }
    }

    static void Write(string path, JsonNode value)
    {
        Split(path, out string file, out string tag);
        JsonObject obj = (tag != null && File.Exists(file) ? ReadFile(file) : null) ?? new JsonObject();
        obj[tag ?? ""] = value;
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        // This stub writes the file as readable JSON text, whereas Easy Save 2 writes its own
        // binary format, so files from one cannot be read by the other.
        File.WriteAllText(file, obj.ToJsonString(Readable));
    }

    static JsonNode Read(string path)
    {
        Split(path, out string file, out string tag);
        if (!File.Exists(file)) throw new FileNotFoundException("ES2: no file " + file);
        JsonObject obj = ReadFile(file);
        if (obj == null || !obj.TryGetPropertyValue(tag ?? "", out JsonNode value))
            throw new KeyNotFoundException("ES2: no tag '" + tag + "' in " + file);
        return value;
    }

    static JsonNode ToNode(object v)
    {
        switch (v)
        {
            case null: return null;
            case string s: return JsonValue.Create(s);
            case bool b: return JsonValue.Create(b);
            case int i: return JsonValue.Create(i);
            case float f: return float.IsFinite(f) ? JsonValue.Create(f) : JsonValue.Create(f.ToString(CultureInfo.InvariantCulture));   // NaN/Infinity as text
            case Color c: return new JsonObject { ["r"] = ToNode(c.r), ["g"] = ToNode(c.g), ["b"] = ToNode(c.b), ["a"] = ToNode(c.a) };
            case Texture2D t: return new JsonObject { ["png"] = Convert.ToBase64String(t.EncodeToPNG()) };
            case IDictionary dict:
                var pairs = new JsonArray();
                foreach (DictionaryEntry kv in dict) pairs.Add(new JsonArray(ToNode(kv.Key), ToNode(kv.Value)));
                return pairs;
            // This stub treats any other value as a sequence, so a Vector3 or Quaternion fails to
            // save here, while Easy Save 2 saves such Unity types.
            default:   // the lists and arrays the game saves
                var arr = new JsonArray();
                foreach (object item in (IEnumerable)v) arr.Add(ToNode(item));
                return arr;
        }
    }

    static object FromNode(JsonNode n, Type t)
    {
        if (n == null) return t.IsValueType ? Activator.CreateInstance(t) : null;
        if (t == typeof(string)) return n.GetValue<string>();
        if (t == typeof(bool)) return n.GetValue<bool>();
        if (t.IsPrimitive) return Convert.ChangeType(n.GetValueKind() == JsonValueKind.String ? double.Parse(n.GetValue<string>(), CultureInfo.InvariantCulture) : n.GetValue<double>(), t);
        if (t == typeof(Texture2D))
        {
            var tex = new Texture2D(2, 2);
            tex.LoadImage(Convert.FromBase64String(n["png"].GetValue<string>()));
            return tex;
        }
        if (t.IsArray)
        {
            var src = n.AsArray();
            Array a = Array.CreateInstance(t.GetElementType(), src.Count);
            for (int i = 0; i < src.Count; i++) a.SetValue(FromNode(src[i], t.GetElementType()), i);
            return a;
        }
        if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
        {
            var list = (IList)Activator.CreateInstance(t);
            foreach (JsonNode item in n.AsArray()) list.Add(FromNode(item, t.GetGenericArguments()[0]));
            return list;
        }
        if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>))
        {
            Type[] kv = t.GetGenericArguments();
            var dict = (IDictionary)Activator.CreateInstance(t);
            foreach (JsonNode pair in n.AsArray()) dict[FromNode(pair[0], kv[0])] = FromNode(pair[1], kv[1]);
            return dict;
        }
        float F(string k) => (float)FromNode(n[k], typeof(float));
        // This stub reads any type not matched above as a Color; Easy Save 2 instead reads back
        // each of the many other types it supports.
        return new Color(F("r"), F("g"), F("b"), F("a"));   // Color, the one struct the game saves
    }
}
