namespace FFMPEG
{
    /// <summary>
    /// What VideoConverter.ConvertVideo needs: the probed source, and the output paths for the
    /// video, its alpha mask and its sound.
    /// </summary>
    public class ConvertVideoData
    {
        public ProbeInfo info;
        public string resVideoPath;
        public string resAlphaVideoPath;
        public string resAudioPath;
    }
}
