// Stand-in for SimpleJSON's JSON entry point: parses text into JSONNode trees (via System.Text.Json).
namespace SimpleJSON
{
    public static class JSON
    {
        public static JSONNode Parse(string aJSON) => JSONNode.Parse(aJSON);
    }
}
