// Stand-in for Unity's UnityEngine.RenderTexture: a plain pixel buffer (row 0 at the bottom) that Camera.Render fills.
namespace UnityEngine
{
    public class RenderTexture : Texture
    {
        Color[] _pixels;

        public static RenderTexture active { get; set; }

        public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default) { }

        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            this.width = width;
            this.height = height;
            _pixels = new Color[width * height];
        }

        internal void Fill(Color color) => System.Array.Fill(_pixels, color);

        internal Color GetPixel(int x, int y) => _pixels[y * width + x];
    }
}
