// Stand-in for Unity's WWW: fetches file:// URLs and http(s):// URLs on loopback hosts; any other host fails as if offline.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient(new SocketsHttpHandler { UseProxy = false }) { Timeout = TimeSpan.FromSeconds(5) };
        readonly Task task;
        byte[] m_bytes;
        string m_error;
        Texture2D m_texture;

        public string url { get; }
        public Dictionary<string, string> responseHeaders { get; } = new Dictionary<string, string>();

        public WWW(string url) : this(url, (byte[])null, null) { }
        public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }
        public WWW(string url, byte[] postData) : this(url, postData, null) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            task = Task.Run(() => Fetch(url, postData, headers));
        }

        void Fetch(string u, byte[] post, Dictionary<string, string> headers)
        {
            try
            {
                if (!Uri.TryCreate(u, UriKind.Absolute, out Uri uri)) { m_error = "<url> malformed"; return; }
                if (uri.IsFile) { m_bytes = File.ReadAllBytes(uri.LocalPath); return; }
                if (uri.Scheme != "http" && uri.Scheme != "https") { m_error = "Unsupported protocol: " + uri.Scheme; return; }
                if (!IsLoopback(uri.Host)) { m_error = "Could not resolve host: " + uri.Host; return; }
                var req = new HttpRequestMessage(post != null ? HttpMethod.Post : HttpMethod.Get, uri);
                if (post != null)
                {
                    req.Content = new ByteArrayContent(post);
                    string ct = headers != null && headers.TryGetValue("Content-Type", out var c) ? c : "application/x-www-form-urlencoded";
                    req.Content.Headers.TryAddWithoutValidation("Content-Type", ct);
                }
                using var resp = client.Send(req);
                foreach (var hd in resp.Headers) responseHeaders[hd.Key.ToUpperInvariant()] = string.Join(",", hd.Value);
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
        public float progress => isDone ? 1f : 0f;
        public string error { get { Wait(); return m_error; } }
        public byte[] bytes { get { Wait(); return m_bytes ?? new byte[0]; } }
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
        public void Dispose() { }
    }
}
