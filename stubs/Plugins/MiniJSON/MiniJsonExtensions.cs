// Stand-in for MiniJSON's string extensions: JSON text to Hashtable/ArrayList/double/bool/string (via System.Text.Json).
using System.Collections;
using System.Text.Json;
using System.Text.Json.Nodes;

public static class MiniJsonExtensions
{
    public static Hashtable hashtableFromJson(this string json)
    {
        try { return Convert(JsonNode.Parse(json)) as Hashtable; }
        catch (JsonException) { return null; }
    }

    static object Convert(JsonNode n)
    {
        switch (n)
        {
            case null: return null;
            case JsonObject o:
                var h = new Hashtable();
                foreach (var kv in o) h[kv.Key] = Convert(kv.Value);
                return h;
            case JsonArray a:
                var l = new ArrayList();
                foreach (var item in a) l.Add(Convert(item));
                return l;
            default:
                var e = n.GetValue<JsonElement>();
                switch (e.ValueKind)
                {
                    case JsonValueKind.String: return e.GetString();
                    case JsonValueKind.Number: return e.GetDouble();
                    case JsonValueKind.True: return true;
                    case JsonValueKind.False: return false;
                    default: return null;
                }
        }
    }
}
