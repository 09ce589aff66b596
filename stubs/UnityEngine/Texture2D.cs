// Stand-in for Unity's Texture2D and Resources: pixels kept in memory, PNG read and written through
// BigGustave, pixel (0,0) at the bottom-left as in Unity. Resources.Load reads Resources/<path>.png
// beside the program.
using System;
using System.IO;
using BigGustave;

namespace UnityEngine
{
    public enum TextureFormat { ARGB32 }

    public enum FilterMode { Point }

    public class Texture2D : Object
    {
        Color[] pixels;
        public int width;
        public int height;
        public FilterMode filterMode;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height) { }

        public Color GetPixel(int x, int y) => pixels[y * width + x];

        public void SetPixel(int x, int y, Color color) => pixels[y * width + x] = color;

        /// <summary>
        /// Does nothing here; in Unity, Apply uploads SetPixel changes to the GPU.
        /// </summary>
        public void Apply() { }

        /// <summary>Takes the PNG's size and pixels.</summary>
        public bool LoadImage(byte[] data)
        {
            Png png = Png.Open(data);
            width = png.Width;
            height = png.Height;
            pixels = new Color[width * height];
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    Pixel p = png.GetPixel(x, height - 1 - y);
                    SetPixel(x, y, new Color(p.R / 255f, p.G / 255f, p.B / 255f, p.A / 255f));
                }
            }
            return true;
        }

        public byte[] EncodeToPNG()
        {
            PngBuilder builder = PngBuilder.Create(width, height, true);
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    Color c = GetPixel(x, y);
                    builder.SetPixel(new Pixel(ToByte(c.r), ToByte(c.g), ToByte(c.b), ToByte(c.a), false), x, height - 1 - y);
                }
            }
            return builder.Save();
        }

        static byte ToByte(float f) => (byte)Math.Round(Math.Clamp(f, 0, 1) * 255);
    }

    public static class Resources
    {
        /// <summary>Null when the file is missing.</summary>
        public static T Load<T>(string path) where T : Object
        {
            // Only PNG files become textures here, and any T other than Texture2D gets null, while
            // Unity's Resources.Load reads any asset type from Resources folders.
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".png");
            if (!File.Exists(file)) return null;
            Texture2D texture = new Texture2D(1, 1) { name = path };
            texture.LoadImage(File.ReadAllBytes(file));
            return texture as T;
        }
    }
}
