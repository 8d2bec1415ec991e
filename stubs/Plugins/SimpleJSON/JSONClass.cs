// Stand-in for SimpleJSON's JSONClass: a JSON object, keys in file order.
using System.Collections.Generic;
using System.Linq;

namespace SimpleJSON
{
    public class JSONClass : JSONNode
    {
        readonly List<KeyValuePair<string, JSONNode>> pairs = new List<KeyValuePair<string, JSONNode>>();

        public override JSONNode this[string aKey]
        {
            // A missing key gives a parentless empty node, so writes through it are dropped;
            // SimpleJSON would add such a write under the key.
            get { int i = pairs.FindIndex(p => p.Key == aKey); return i >= 0 ? pairs[i].Value : new JSONLazyCreator(); }
            set
            {
                int i = pairs.FindIndex(p => p.Key == aKey);
                if (i >= 0) pairs[i] = new KeyValuePair<string, JSONNode>(aKey, value);
                else pairs.Add(new KeyValuePair<string, JSONNode>(aKey, value));
            }
        }
        public override JSONNode this[int aIndex]
        {
            get => aIndex >= 0 && aIndex < pairs.Count ? pairs[aIndex].Value : new JSONLazyCreator();
            set { if (aIndex >= 0 && aIndex < pairs.Count) pairs[aIndex] = new KeyValuePair<string, JSONNode>(pairs[aIndex].Key, value); }
        }
        public override int Count => pairs.Count;
        public override string ToString() =>
            "{" + string.Join(", ", pairs.Select(p => Quote(p.Key) + ":" + (p.Value is JSONLazyCreator ? "null" : p.Value.ToString()))) + "}";
    }
}
