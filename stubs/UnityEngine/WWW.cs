// Stand-in for Unity's WWW: fetches file:// URLs and http(s):// URLs on loopback hosts; any other host fails as if offline.
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW
    {
        static readonly HttpClient client = new HttpClient(new SocketsHttpHandler { UseProxy = false, AllowAutoRedirect = false }) { Timeout = TimeSpan.FromSeconds(5) };
        readonly Task task;
        byte[] m_bytes;
        string m_error;
        Texture2D m_texture;

        public WWW(string url) { task = Task.Run(() => Fetch(url)); }

        void Fetch(string u)
        {
            try
            {
                if (!Uri.TryCreate(u, UriKind.Absolute, out Uri uri)) { m_error = "<url> malformed"; return; }
                if (uri.IsFile) { m_bytes = File.ReadAllBytes(uri.LocalPath); return; }
                if (uri.Scheme != "http" && uri.Scheme != "https") { m_error = "Unsupported protocol: " + uri.Scheme; return; }
                if (!IsLoopback(uri.Host)) { m_error = "Could not resolve host: " + uri.Host; return; }
                using var resp = client.Send(new HttpRequestMessage(HttpMethod.Get, uri));
                m_bytes = resp.Content.ReadAsByteArrayAsync().Result;
                if (!resp.IsSuccessStatusCode) m_error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
            }
            catch (Exception e)
            {
                m_error = e is FileNotFoundException || e is DirectoryNotFoundException ? "Couldn't open file " + u : (e.InnerException ?? e).Message;
            }
        }

        static bool IsLoopback(string host) =>
            host == "localhost" || (IPAddress.TryParse(host.Trim('[', ']'), out var ip) && IPAddress.IsLoopback(ip));

        // The fetch runs in the background but isDone waits for it, so simulated runs see the same frames every time.
        public bool isDone { get { Wait(); return true; } }
        public string error { get { Wait(); return m_error; } }
        public string text { get { Wait(); return m_bytes == null ? "" : System.Text.Encoding.UTF8.GetString(m_bytes); } }

        // Like Unity: a texture that fails to decode is the 8x8 "?" placeholder (red here), never null.
        public Texture2D texture
        {
            get
            {
                Wait();
                if (m_texture != null) return m_texture;
                var t = new Texture2D(2, 2);
                if (!t.LoadImage(m_bytes))
                {
                    t = new Texture2D(8, 8);
                    var px = new Color[64]; for (int i = 0; i < 64; i++) px[i] = Color.red;
                    t.SetPixels(px);
                }
                return m_texture = t;
            }
        }

        void Wait() { if (!task.IsCompleted) task.Wait(); }
    }
}
