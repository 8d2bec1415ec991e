// Stand-in for SimpleJSON's JSONArray: an ordered list of nodes.
using System.Collections.Generic;
using System.Linq;

namespace SimpleJSON
{
    public class JSONArray : JSONNode
    {
        readonly List<JSONNode> list = new List<JSONNode>();

        public override JSONNode this[int aIndex]
        {
            // Unlike SimpleJSON's, this empty node has no parent, so writing into it changes
            // nothing here.
            get => aIndex >= 0 && aIndex < list.Count ? list[aIndex] : new JSONLazyCreator();
            set { if (aIndex >= 0 && aIndex < list.Count) list[aIndex] = value; else list.Add(value); }
        }
        public override int Count => list.Count;
        public void Add(JSONNode aItem) => list.Add(aItem);
        public override string ToString() => "[" + string.Join(", ", list.Select(n => n is JSONLazyCreator ? "null" : n.ToString())) + "]";
    }
}
