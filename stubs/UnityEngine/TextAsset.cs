// Stand-in for Unity's TextAsset: a text or binary file from Resources.
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        byte[] data = new byte[0];
        public TextAsset() { }
        internal TextAsset(string name, byte[] bytes) { this.name = name; data = bytes; }
        public string text
        {
            get
            {
                int skip = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(data, skip, data.Length - skip);
            }
        }
        public byte[] bytes => data;
        public override string ToString() => text;
    }
}
