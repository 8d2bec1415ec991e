// Stand-in for Unity's Texture2D: real pixels in memory (row 0 at the bottom), PNG encode/decode.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public class Texture2D : Texture
    {
        Color[] pixels;
        int w, h;
        public TextureFormat format { get; private set; }

        public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, true) { }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            w = Math.Max(width, 0); h = Math.Max(height, 0); this.format = format;
            pixels = new Color[w * h];
            for (int i = 0; i < pixels.Length; i++) pixels[i] = new Color(0.804f, 0.804f, 0.804f, 0.804f);
        }

        public override int width => w;
        public override int height => h;

        public Color GetPixel(int x, int y)
        {
            if (w == 0 || h == 0) return Color.clear;
            x = wrapMode == TextureWrapMode.Clamp ? Mathf.Clamp(x, 0, w - 1) : ((x % w) + w) % w;
            y = wrapMode == TextureWrapMode.Clamp ? Mathf.Clamp(y, 0, h - 1) : ((y % h) + h) % h;
            return pixels[y * w + x];
        }
        public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < w && y < h) pixels[y * w + x] = c; }
        public Color[] GetPixels() => (Color[])pixels.Clone();
        public void SetPixels(Color[] colors)
        {
            if (colors == null || colors.Length < pixels.Length) throw new ArgumentException("Array size must be at least width*height");
            Array.Copy(colors, pixels, pixels.Length);
        }
        public void Apply() { }
        public void Apply(bool updateMipmaps) { }

        // Nothing is rendered, so the screen reads back as opaque black.
        public void ReadPixels(Rect source, int destX, int destY)
        {
            for (int j = 0; j < (int)source.height; j++) for (int i = 0; i < (int)source.width; i++) SetPixel(destX + i, destY + j, Color.black);
        }

        public byte[] EncodeToPNG()
        {
            var raw = new MemoryStream();
            for (int y = h - 1; y >= 0; y--)
            {
                raw.WriteByte(0);
                for (int x = 0; x < w; x++)
                {
                    Color32 c = pixels[y * w + x];
                    raw.WriteByte(c.r); raw.WriteByte(c.g); raw.WriteByte(c.b); raw.WriteByte(c.a);
                }
            }
            var z = new MemoryStream();
            using (var zs = new ZLibStream(z, CompressionLevel.Optimal, true)) raw.WriteTo(zs);
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            var ihdr = new byte[13];
            BE(ihdr, 0, w); BE(ihdr, 4, h); ihdr[8] = 8; ihdr[9] = 6;
            Chunk(png, "IHDR", ihdr); Chunk(png, "IDAT", z.ToArray()); Chunk(png, "IEND", Array.Empty<byte>());
            return png.ToArray();
        }

        // Decodes 8-bit, non-interlaced PNGs (grey, grey+alpha, RGB, RGBA, palette). On failure returns false, as Unity does.
        public bool LoadImage(byte[] data)
        {
            try
            {
                if (data == null || data.Length < 8 || data[0] != 137 || data[1] != 80) return false;
                int pw = 0, ph = 0, ct = 0, pos = 8; byte[] pal = null, trns = null; var idat = new MemoryStream();
                while (pos + 8 <= data.Length)
                {
                    int len = (data[pos] << 24) | (data[pos + 1] << 16) | (data[pos + 2] << 8) | data[pos + 3];
                    string type = System.Text.Encoding.ASCII.GetString(data, pos + 4, 4);
                    int d = pos + 8;
                    if (type == "IHDR")
                    {
                        pw = (data[d] << 24) | (data[d + 1] << 16) | (data[d + 2] << 8) | data[d + 3];
                        ph = (data[d + 4] << 24) | (data[d + 5] << 16) | (data[d + 6] << 8) | data[d + 7];
                        ct = data[d + 9];
                        if (data[d + 8] != 8 || data[d + 12] != 0) return false;
                    }
                    else if (type == "PLTE") pal = data.AsSpan(d, len).ToArray();
                    else if (type == "tRNS") trns = data.AsSpan(d, len).ToArray();
                    else if (type == "IDAT") idat.Write(data, d, len);
                    else if (type == "IEND") break;
                    pos = d + len + 4;
                }
                int bpp = ct switch { 0 => 1, 2 => 3, 3 => 1, 4 => 2, 6 => 4, _ => 0 };
                if (bpp == 0 || pw <= 0 || ph <= 0) return false;
                idat.Position = 0;
                var raw = new MemoryStream();
                using (var zs = new ZLibStream(idat, CompressionMode.Decompress)) zs.CopyTo(raw);
                byte[] buf = raw.ToArray();
                int stride = pw * bpp;
                byte[] prev = new byte[stride], cur = new byte[stride];
                var px = new Color[pw * ph];
                for (int row = 0; row < ph; row++)
                {
                    int f = buf[row * (stride + 1)];
                    Array.Copy(buf, row * (stride + 1) + 1, cur, 0, stride);
                    for (int i = 0; i < stride; i++)
                    {
                        int a = i >= bpp ? cur[i - bpp] : 0, b = prev[i], c = i >= bpp ? prev[i - bpp] : 0;
                        int p = a + b - c, pa = Math.Abs(p - a), pb = Math.Abs(p - b), pc = Math.Abs(p - c);
                        int pred = f switch { 1 => a, 2 => b, 3 => (a + b) / 2, 4 => pa <= pb && pa <= pc ? a : pb <= pc ? b : c, _ => 0 };
                        cur[i] = (byte)(cur[i] + pred);
                    }
                    for (int x = 0; x < pw; x++)
                    {
                        int o = x * bpp; Color32 c;
                        switch (ct)
                        {
                            case 0: c = new Color32(cur[o], cur[o], cur[o], 255); break;
                            case 4: c = new Color32(cur[o], cur[o], cur[o], cur[o + 1]); break;
                            case 2: c = new Color32(cur[o], cur[o + 1], cur[o + 2], 255); break;
                            case 3: int k = cur[o]; c = new Color32(pal[k * 3], pal[k * 3 + 1], pal[k * 3 + 2], trns != null && k < trns.Length ? trns[k] : (byte)255); break;
                            default: c = new Color32(cur[o], cur[o + 1], cur[o + 2], cur[o + 3]); break;
                        }
                        px[(ph - 1 - row) * pw + x] = c;
                    }
                    (prev, cur) = (cur, prev);
                }
                w = pw; h = ph; pixels = px;
                format = ct == 4 || ct == 6 || trns != null ? TextureFormat.ARGB32 : TextureFormat.RGB24;
                return true;
            }
            catch (Exception) { return false; }
        }

        static void BE(byte[] b, int o, int v) { b[o] = (byte)(v >> 24); b[o + 1] = (byte)(v >> 16); b[o + 2] = (byte)(v >> 8); b[o + 3] = (byte)v; }
        static void Chunk(Stream s, string type, byte[] data)
        {
            var hdr = new byte[4]; BE(hdr, 0, data.Length); s.Write(hdr);
            var td = new byte[4 + data.Length];
            System.Text.Encoding.ASCII.GetBytes(type, 0, 4, td, 0); Array.Copy(data, 0, td, 4, data.Length);
            s.Write(td);
            BE(hdr, 0, (int)Crc(td)); s.Write(hdr);
        }
        static uint[] crcTable;
        static uint Crc(byte[] b)
        {
            if (crcTable == null)
            {
                var t = new uint[256];
                for (uint n = 0; n < 256; n++) { uint c = n; for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1; t[n] = c; }
                crcTable = t;
            }
            uint crc = 0xFFFFFFFFu;
            foreach (byte x in b) crc = crcTable[(crc ^ x) & 0xFF] ^ (crc >> 8);
            return crc ^ 0xFFFFFFFFu;
        }
    }
}
