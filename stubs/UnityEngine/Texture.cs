// Stand-in for Unity's textures, GL.Clear, Sprite, Material and Mesh (UnityEngine is not on this machine).
// Textures keep real pixels (row 0 at the bottom, as in Unity); PNG is read and written for real.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    public enum TextureFormat
    {
        ARGB32
    }

    public class Texture : Object
    {
        public int width, height;
        public Color[] pixels; // stand-in's own storage, width * height

        protected void Resize(int w, int h)
        {
            width = w;
            height = h;
            pixels = new Color[w * h];
        }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active;

        /// <summary>
        /// The depth argument is ignored; only colour pixels are kept.
        /// </summary>
        public RenderTexture(int width, int height, int depth) { Resize(width, height); }
    }

    public static class GL
    {
        public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor)
        {
            if (clearColor && RenderTexture.active != null)
                Array.Fill(RenderTexture.active.pixels, backgroundColor);
        }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { Resize(width, height); }

        /// <summary>
        /// Format and mipChain are ignored: pixels are always stored as Color and no mip levels
        /// exist.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }

        /// <summary>
        /// The body is empty: pixels is the only storage, so there is nothing to upload, whereas
        /// Unity copies the pixel changes to the GPU.
        /// </summary>
        public void Apply() { }

        // Copies from RenderTexture.active (nothing without one: the stand-in has no screen).
        public void ReadPixels(Rect source, int destX, int destY)
        {
            RenderTexture rt = RenderTexture.active;
            if (rt == null)
                return;
            for (int y = 0; y < (int)source.height; y++)
            {
                for (int x = 0; x < (int)source.width; x++)
                {
                    int sx = (int)source.x + x, sy = (int)source.y + y, dx = destX + x, dy = destY + y;
                    if (sx < rt.width && sy < rt.height && dx < width && dy < height)
                        pixels[dy * width + dx] = rt.pixels[sy * rt.width + sx];
                }
            }
        }

        static readonly byte[] signature = { 137, 80, 78, 71, 13, 10, 26, 10 };

        // 8-bit RGB or RGBA, not interlaced; the texture takes the image's size.
        public bool LoadImage(byte[] data)
        {
            // Anything without the PNG signature gives false here, whereas Unity's LoadImage also
            // accepts JPG data.
            if (data.Length < 8 || !data.AsSpan(0, 8).SequenceEqual(signature))
                return false;
            int w = 0, h = 0, channels = 4;
            MemoryStream idat = new MemoryStream();
            for (int p = 8; p + 8 <= data.Length;)
            {
                int len = BigEndian(data, p);
                string type = Encoding.ASCII.GetString(data, p + 4, 4);
                if (type == "IHDR")
                {
                    w = BigEndian(data, p + 8);
                    h = BigEndian(data, p + 12);
                    channels = data[p + 17] == 2 ? 3 : 4;
                }
                else if (type == "IDAT")
                    idat.Write(data, p + 8, len);
                p += 12 + len;
            }
            int stride = w * channels;
            byte[] raw = new byte[h * (stride + 1)];
            idat.Position = 0;
            using (ZLibStream z = new ZLibStream(idat, CompressionMode.Decompress))
                z.ReadExactly(raw);
            Resize(w, h);
            byte[] prev = new byte[stride], row = new byte[stride];
            for (int y = 0; y < h; y++)
            {
                int filter = raw[y * (stride + 1)];
                Array.Copy(raw, y * (stride + 1) + 1, row, 0, stride);
                for (int i = 0; i < stride; i++)
                {
                    int left = i >= channels ? row[i - channels] : 0, up = prev[i], upLeft = i >= channels ? prev[i - channels] : 0;
                    int add = filter == 1 ? left : filter == 2 ? up : filter == 3 ? (left + up) / 2 : filter == 4 ? Paeth(left, up, upLeft) : 0;
                    row[i] = (byte)(row[i] + add);
                }
                for (int x = 0; x < w; x++)
                {
                    int i = x * channels;
                    pixels[(h - 1 - y) * w + x] = new Color(row[i] / 255f, row[i + 1] / 255f, row[i + 2] / 255f, channels == 4 ? row[i + 3] / 255f : 1f);
                }
                (prev, row) = (row, prev);
            }
            return true;
        }

        // RGBA, 8 bits a channel, no row filters.
        public byte[] EncodeToPNG()
        {
            byte[] raw = new byte[height * (width * 4 + 1)];
            int n = 0;
            for (int y = height - 1; y >= 0; y--)
            {
                raw[n++] = 0;
                for (int x = 0; x < width; x++)
                {
                    Color c = pixels[y * width + x];
                    raw[n++] = ToByte(c.r);
                    raw[n++] = ToByte(c.g);
                    raw[n++] = ToByte(c.b);
                    raw[n++] = ToByte(c.a);
                }
            }
            MemoryStream zipped = new MemoryStream();
            using (ZLibStream z = new ZLibStream(zipped, CompressionLevel.Optimal, true))
                z.Write(raw);
            byte[] header = new byte[13];
            PutBigEndian(header, 0, width);
            PutBigEndian(header, 4, height);
            header[8] = 8;
            header[9] = 6;
            MemoryStream png = new MemoryStream();
            png.Write(signature);
            Chunk(png, "IHDR", header);
            Chunk(png, "IDAT", zipped.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static byte ToByte(float v) => (byte)Math.Round(Mathf.Clamp01(v) * 255f);

        static int Paeth(int a, int b, int c)
        {
            int p = a + b - c, pa = Math.Abs(p - a), pb = Math.Abs(p - b), pc = Math.Abs(p - c);
            return pa <= pb && pa <= pc ? a : pb <= pc ? b : c;
        }

        static int BigEndian(byte[] d, int p) => d[p] << 24 | d[p + 1] << 16 | d[p + 2] << 8 | d[p + 3];

        static void PutBigEndian(byte[] d, int p, int v)
        {
            d[p] = (byte)(v >> 24);
            d[p + 1] = (byte)(v >> 16);
            d[p + 2] = (byte)(v >> 8);
            d[p + 3] = (byte)v;
        }

        static void Chunk(Stream s, string type, byte[] body)
        {
            byte[] c = new byte[body.Length + 12];
            PutBigEndian(c, 0, body.Length);
            Encoding.ASCII.GetBytes(type, 0, 4, c, 4);
            body.CopyTo(c, 8);
            // CRC-32 over type and body.
            uint crc = 0xFFFFFFFF;
            for (int i = 4; i < body.Length + 8; i++)
            {
                crc ^= c[i];
                for (int k = 0; k < 8; k++)
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
            }
            PutBigEndian(c, body.Length + 8, (int)~crc);
            s.Write(c);
        }
    }

    public class Sprite : Object
    {
        public Rect rect;
        public Texture2D texture;

        /// <summary>
        /// The pivot is dropped and the sprite keeps no pivot, whereas Unity stores it with the
        /// sprite.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect };
    }

    public class Material : Object
    {
        public Texture mainTexture;
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public Material() { }

        public Material(Material source)
        {
            mainTexture = source.mainTexture;
            colors = new Dictionary<string, Color>(source.colors);
        }

        public void SetColor(string name, Color value) { colors[name] = value; }

        public Color GetColor(string name) => colors.TryGetValue(name, out Color c) ? c : new Color(0f, 0f, 0f, 0f);
    }

    public class Mesh : Object
    {
        public Vector3[] vertices;
        public int[] triangles;

        /// <summary>
        /// The body is empty and Mesh keeps no bounds here, whereas Unity recomputes the bounding
        /// box from the vertices.
        /// </summary>
        public void RecalculateBounds() { }
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }
}
