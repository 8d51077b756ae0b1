// Stand-in for Unity's UnityEngine.Texture2D: keeps real 8-bit pixels, row 0 is the bottom row as in Unity.
// LoadImage/EncodeToPNG are handed to StbImageSharp/StbImageWriteSharp; ReadPixels copies from RenderTexture.active.
using System.IO;
using StbImageSharp;
using StbImageWriteSharp;

namespace UnityEngine
{
    public class Texture2D : Texture
    {
        TextureFormat _format;
        Color32[] _pixels;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, true) { }

        /// <summary>
        /// mipChain is ignored and only one level is kept, unlike Unity, which builds a mip chain
        /// when it is true.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            _format = textureFormat;
            Allocate(width, height);
        }

        void Allocate(int w, int h)
        {
            width = w;
            height = h;
            _pixels = new Color32[w * h];
        }

        public Color[] GetPixels() => GetPixels(0, 0, width, height);

        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            Color[] colors = new Color[blockWidth * blockHeight];
            for (int j = 0; j < blockHeight; j++)
                for (int i = 0; i < blockWidth; i++)
                    colors[j * blockWidth + i] = _pixels[(y + j) * width + x + i];
            return colors;
        }

        public void SetPixels(Color[] colors)
        {
            for (int i = 0; i < _pixels.Length; i++)
                SetAt(i, colors[i]);
        }

        void SetAt(int index, Color c)
        {
            Color32 c32 = c;
            if (_format == TextureFormat.RGB24)
                c32.a = 255;
            _pixels[index] = c32;
        }

        // Pixels live on the CPU side only, so there is nothing to upload.
        public void Apply() { }

        public void ReadPixels(Rect source, int destX, int destY) => ReadPixels(source, destX, destY, true);

        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
        {
            RenderTexture rt = RenderTexture.active;
            // With no active render texture nothing is copied here, unlike Unity, which then reads
            // from the screen.
            if (rt == null)
                return;
            int sx = (int)source.x, sy = (int)source.y;
            for (int j = 0; j < (int)source.height; j++)
                for (int i = 0; i < (int)source.width; i++)
                    SetAt((destY + j) * width + destX + i, rt.GetPixel(sx + i, sy + j));
        }

        // Decodes PNG or JPG data and takes its size; false when the data is not an image.
        public bool LoadImage(byte[] data)
        {
            ImageResult image;
            try
            {
                image = ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
            }
            catch (System.Exception)
            {
                return false;
            }
            // The texture keeps its format here, so an RGB24 texture drops the image's alpha;
            // Unity instead changes the format to suit the loaded image.
            Allocate(image.Width, image.Height);
            for (int row = 0; row < image.Height; row++)
            {
                int src = (image.Height - 1 - row) * image.Width * 4;
                for (int i = 0; i < image.Width; i++, src += 4)
                    SetAt(row * image.Width + i, new Color32(image.Data[src], image.Data[src + 1], image.Data[src + 2], image.Data[src + 3]));
            }
            return true;
        }

        public byte[] EncodeToPNG()
        {
            int channels = _format == TextureFormat.RGB24 ? 3 : 4;
            byte[] data = new byte[width * height * channels];
            int dst = 0;
            for (int row = height - 1; row >= 0; row--)
                for (int i = 0; i < width; i++)
                {
                    Color32 c = _pixels[row * width + i];
                    data[dst++] = c.r;
                    data[dst++] = c.g;
                    data[dst++] = c.b;
                    if (channels == 4)
                        data[dst++] = c.a;
                }
            using (MemoryStream stream = new MemoryStream())
            {
                new ImageWriter().WritePng(data, width, height,
                    channels == 3 ? StbImageWriteSharp.ColorComponents.RedGreenBlue : StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream);
                return stream.ToArray();
            }
        }
    }
}
