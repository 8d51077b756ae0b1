using UnityEngine;
using UnityEngine.Events;

namespace FFMPEG
{
    /// <summary>
    /// Both tools are looked up in the x86 folder under StreamingAssets, whatever the player's
    /// architecture.
    /// </summary>
    public static class FfmpegMain
    {
        public static string InitializeFfmpegPath()
        {
            string ffmpegPath = string.Empty;

            ffmpegPath = Application.streamingAssetsPath + "/Plugins/WIN/x86/ffmpeg.exe";

            return ffmpegPath;
        }

        public static string InitializeFfprobePath()
        {
            string ffprobePath = string.Empty;

            ffprobePath = Application.streamingAssetsPath + "/Plugins/WIN/x86/ffprobe.exe";

            return ffprobePath;
        }
    }
}
