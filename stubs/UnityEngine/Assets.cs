// Stand-in for Unity's asset types: TextAsset, Texture, Texture2D, Sprite, AudioClip, Material (not the real engine; no pixels, no sound).
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        internal byte[] bytes;
        public string text => Encoding.UTF8.GetString(bytes);
    }

    public class Texture : Object
    {
        public virtual int width { get; internal set; }
        public virtual int height { get; internal set; }
    }

    public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }

    // Pixels are kept row by row from the bottom, as in Unity.
    public class Texture2D : Texture
    {
        readonly Color[] pixels;
        readonly bool alpha;
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false) { }
        /// <summary>
        /// The mipChain argument is ignored here, and format only decides whether alpha is kept,
        /// while Unity builds a mipmap chain when it is true.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            this.width = width;
            this.height = height;
            alpha = format != TextureFormat.RGB24;
            pixels = new Color[width * height];
        }
        public void SetPixels(Color[] colors) => colors.CopyTo(pixels, 0);
        public Color GetPixel(int x, int y) => pixels[y * width + x];
        /// <summary>
        /// This does nothing in the stub, while Unity uploads the pixels to the GPU here.
        /// </summary>
        public void Apply() { }

        // There is no renderer: the screen is black.
        public void ReadPixels(Rect source, int destX, int destY)
        {
            for (int y = 0; y < source.height && destY + y < height; y++)
                for (int x = 0; x < source.width && destX + x < width; x++)
                    pixels[(destY + y) * width + destX + x] = Color.black;
        }

        public byte[] EncodeToPNG()
        {
            int channels = alpha ? 4 : 3;
            var raw = new byte[height * (width * channels + 1)];
            for (int y = 0, i = 0; y < height; y++)
            {
                raw[i++] = 0;
                for (int x = 0; x < width; x++)
                {
                    var c = pixels[(height - 1 - y) * width + x];
                    foreach (var v in alpha ? new[] { c.r, c.g, c.b, c.a } : new[] { c.r, c.g, c.b })
                        raw[i++] = (byte)Mathf.RoundToInt(Mathf.Clamp01(v) * 255);
                }
            }
            var packed = new MemoryStream();
            using (var z = new ZLibStream(packed, CompressionLevel.Optimal, true)) z.Write(raw, 0, raw.Length);
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            var header = new byte[13];
            BinaryPrimitives.WriteInt32BigEndian(header, width);
            BinaryPrimitives.WriteInt32BigEndian(header.AsSpan(4), height);
            header[8] = 8;
            header[9] = (byte)(alpha ? 6 : 2);
            Chunk(png, "IHDR", header);
            Chunk(png, "IDAT", packed.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }
        static void Chunk(Stream s, string type, byte[] data)
        {
            var body = Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
            var number = new byte[4];
            BinaryPrimitives.WriteInt32BigEndian(number, data.Length);
            s.Write(number);
            s.Write(body);
            uint crc = 0xFFFFFFFF;
            foreach (byte b in body)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            BinaryPrimitives.WriteUInt32BigEndian(number, ~crc);
            s.Write(number);
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        /// <summary>
        /// The rect and pivot are ignored in this stub, so the sprite always shows the whole
        /// texture, while Unity cuts the sprite from rect and places it by pivot.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { name = texture.name, texture = texture };
    }

    public class AudioClip : Object { }

    public class Material : Object
    {
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        /// <summary>
        /// These constructors are internal here, while Unity's Material constructors are public and
        /// take a shader or a material to copy.
        /// </summary>
        internal Material() { }
        internal Material(string name) { this.name = name; }
        public void SetTexture(string name, Texture value) => textures[name] = value;
    }
}
