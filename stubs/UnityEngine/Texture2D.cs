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
        /// <summary>
        /// The mipmap argument is ignored and no mip levels are kept, while in Unity passing true
        /// gives the texture a mip chain.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            w = Math.Max(width, 0); h = Math.Max(height, 0); this.format = format;
            pixels = new Color[w * h];
            for (int i = 0; i < pixels.Length; i++) pixels[i] = new Color(0.804f, 0.804f, 0.804f, 0.804f);
        }

        public int width => w;
        public int height => h;

        public Color[] GetPixels() => (Color[])pixels.Clone();
        public void SetPixels(Color[] colors)
        {
            if (colors == null || colors.Length < pixels.Length) throw new ArgumentException("Array size must be at least width*height");
            Array.Copy(colors, pixels, pixels.Length);
        }
        /// <summary>
        /// Both Apply overloads do nothing because pixels live only in memory here, while in Unity
        /// Apply uploads the pixel changes to the GPU.
        /// </summary>
        public void Apply() { }
        public void Apply(bool updateMipmaps) { }

        // Nothing is rendered, so the screen reads back as opaque black.
        public void ReadPixels(Rect source, int destX, int destY)
        {
            for (int j = 0; j < (int)source.height; j++)
                for (int i = 0; i < (int)source.width; i++)
                {
                    int x = destX + i, y = destY + j;
                    if (x >= 0 && y >= 0 && x < w && y < h) pixels[y * w + x] = Color.black;
                }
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

        // Decodes the PNGs EncodeToPNG writes (8-bit RGBA, unfiltered rows); anything else (e.g. an empty placeholder
        // file) returns false, as Unity does for data it cannot read.
        public bool LoadImage(byte[] data)
        {
            try
            {
                if (data == null || data.Length < 8 || data[0] != 137 || data[1] != 80) return false;
                int pw = 0, ph = 0, pos = 8; var idat = new MemoryStream();
                while (pos + 8 <= data.Length)
                {
                    int len = (data[pos] << 24) | (data[pos + 1] << 16) | (data[pos + 2] << 8) | data[pos + 3];
                    string type = System.Text.Encoding.ASCII.GetString(data, pos + 4, 4);
                    int d = pos + 8;
                    if (type == "IHDR")
                    {
                        pw = (data[d] << 24) | (data[d + 1] << 16) | (data[d + 2] << 8) | data[d + 3];
                        ph = (data[d + 4] << 24) | (data[d + 5] << 16) | (data[d + 6] << 8) | data[d + 7];
                        if (data[d + 8] != 8 || data[d + 9] != 6 || data[d + 12] != 0) return false;
                    }
                    else if (type == "IDAT") idat.Write(data, d, len);
                    else if (type == "IEND") break;
                    pos = d + len + 4;
                }
                if (pw <= 0 || ph <= 0) return false;
                idat.Position = 0;
                var raw = new MemoryStream();
                using (var zs = new ZLibStream(idat, CompressionMode.Decompress)) zs.CopyTo(raw);
                byte[] buf = raw.ToArray();
                int stride = pw * 4 + 1;
                var px = new Color[pw * ph];
                for (int row = 0; row < ph; row++)
                {
                    if (buf[row * stride] != 0) return false;
                    for (int x = 0; x < pw; x++)
                    {
                        int o = row * stride + 1 + x * 4;
                        px[(ph - 1 - row) * pw + x] = new Color32(buf[o], buf[o + 1], buf[o + 2], buf[o + 3]);
                    }
                }
                w = pw; h = ph; pixels = px;
                format = TextureFormat.ARGB32;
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
