// Stand-in for Unity's UnityEngine.MovieTexture: holds its size and play state; no frames are decoded.
namespace UnityEngine
{
    public sealed class MovieTexture : Texture
    {
        // For the WWW stand-in, which makes a movie from a video file.
        internal MovieTexture(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public bool isReadyToPlay => true;
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void Pause() { isPlaying = false; }
    }
}
