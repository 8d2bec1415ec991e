// Stand-in for Unity's WWWForm: builds a multipart/form-data body.
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class WWWForm
    {
        readonly List<(string name, byte[] data, string file, string mime)> parts = new List<(string, byte[], string, string)>();
        readonly string boundary = "stand-in-form-boundary-7f3a91";

        public void AddField(string fieldName, string value) => parts.Add((fieldName, Encoding.UTF8.GetBytes(value ?? ""), null, null));
        public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());
        public void AddBinaryData(string fieldName, byte[] contents, string fileName = null, string mimeType = null) =>
            parts.Add((fieldName, contents ?? new byte[0], fileName ?? "file.dat", mimeType ?? "application/octet-stream"));

        public Dictionary<string, string> headers => new Dictionary<string, string> { ["Content-Type"] = "multipart/form-data; boundary=\"" + boundary + "\"" };
        public byte[] data
        {
            get
            {
                var ms = new MemoryStream();
                void W(string s) { var b = Encoding.UTF8.GetBytes(s); ms.Write(b, 0, b.Length); }
                foreach (var p in parts)
                {
                    W("--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + p.name + "\"");
                    if (p.file != null) W("; filename=\"" + p.file + "\"\r\nContent-Type: " + p.mime);
                    else W("\r\nContent-Type: text/plain; charset=\"utf-8\"");
                    W("\r\n\r\n"); ms.Write(p.data, 0, p.data.Length); W("\r\n");
                }
                W("--" + boundary + "--\r\n");
                return ms.ToArray();
            }
        }
    }
}
