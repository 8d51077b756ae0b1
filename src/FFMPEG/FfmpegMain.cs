/*
 * Returns the fixed paths of the ffmpeg and ffprobe executables under the streaming assets folder,
 * from which both converters start their processes.
 */
using UnityEngine;
using UnityEngine.Events;

namespace FFMPEG
{
    public static class FfmpegMain
    {
        public static string InitializeFfmpegPath()
        {
            return Application.streamingAssetsPath + "/Plugins/WIN/x86/ffmpeg.exe";
        }

        public static string InitializeFfprobePath()
        {
            return Application.streamingAssetsPath + "/Plugins/WIN/x86/ffprobe.exe";
        }
    }
}
