// Stand-in for SimpleJSON's JSONNode: a parsed JSON value; a missing key or index reads as a node equal to null.
using System.Text.Json;
using System.Text.Json.Nodes;

namespace SimpleJSON
{
    public class JSONNode
    {
        public virtual JSONNode this[int aIndex] { get => new JSONLazyCreator(); set { } }
        public virtual JSONNode this[string aKey] { get => new JSONLazyCreator(); set { } }
        public virtual string Value { get => ""; set { } }
        public virtual int Count => 0;

        public static JSONNode Parse(string aJSON)
        {
            if (string.IsNullOrWhiteSpace(aJSON)) return null;
            var options = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };
            return From(JsonNode.Parse(aJSON, null, options));
        }

        internal static JSONNode From(JsonNode n)
        {
            switch (n)
            {
                // A JSON null reads as an empty node equal to null; old SimpleJSON's parser keeps
                // the word null as a text value.
                case null: return new JSONLazyCreator();
                case JsonObject o:
                    var c = new JSONClass();
                    foreach (var kv in o) c[kv.Key] = From(kv.Value);
                    return c;
                case JsonArray a:
                    var arr = new JSONArray();
                    foreach (var item in a) arr.Add(From(item));
                    return arr;
                default:
                    var e = n.GetValue<JsonElement>();
                    // Numbers and booleans keep their raw text and print unquoted; old
                    // SimpleJSON's JSONData prints every value quoted.
                    return e.ValueKind == JsonValueKind.String ? new JSONData(e.GetString()) : new JSONData(e.GetRawText(), false);
            }
        }

        internal static string Quote(string s) => JsonSerializer.Serialize(s);

        public static implicit operator string(JSONNode d) => d == null ? null : d.Value;
        public static bool operator ==(JSONNode a, object b)
        {
            if (b == null && a is JSONLazyCreator) return true;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(JSONNode a, object b) => !(a == b);
        public override bool Equals(object obj) => ReferenceEquals(this, obj);
        public override int GetHashCode() => base.GetHashCode();
    }
}
