using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using UnityEngine;

namespace FFMPEG
{
    /// <summary>
    /// Inputs for a single encoder run. imagesFormat is a printf-style pattern that the encoder
    /// expands per frame. duration caps the output length through -t.
    /// </summary>
    public struct CreateVideoParams
    {
        public string imagesPath;
        public string imagesFormat;
        public float framerate;
        public string outVideoFolder;
        public string outVideoName;
        public VideoType videoType;
        public string backAudioPath;
        public string frontAudioPath;
        public string audioPath;
        internal float duration;
    }

    public enum VideoType
    {
        Mp4,
        Avi,
        Mov,
        Webm
    }

    public class VideoCreator : MonoBehaviour
    {
        private static string ffmpeg_output = "";
        private static readonly object ffmpeg_output_lock = new object();

        private static string _ffmpegPath;

        public static string CreateVideoFromImages(CreateVideoParams param)
        {

            string videoFormat = GetVideoName(param.outVideoFolder, param.outVideoName, param.videoType);

            // -y overwrites an existing output without prompting.
            string dataSettings = string.Format(" -y -r {0} -i {1}",
                param.framerate, QuoteArgument(param.imagesPath + "/" + param.imagesFormat));

            // The argument order is image input, then audio inputs, then codec and output path.
            // The encoder applies options to the file that follows them, so the output options
            // must come last: -t there limits the output, so frames past duration are dropped even
            // if they were captured.
            string settings = dataSettings + GetAudioFfmpegSettings (param.backAudioPath, param.frontAudioPath, param.audioPath)
                + string.Format(CultureInfo.InvariantCulture, " -t {0}", param.duration) + videoFormat;
            try
            {
                // The path is resolved again on every call and kept in a static. Concurrent calls
                // would share this field.
                _ffmpegPath = FfmpegMain.InitializeFfmpegPath();
                UnityEngine.Debug.Log("Parameters " + _ffmpegPath + " " + settings);
                
                ffmpeg_output = "";
                using Process process = new Process ();
				process.StartInfo.FileName = _ffmpegPath;
				process.StartInfo.Arguments = settings;
				process.StartInfo.UseShellExecute = false;
				process.StartInfo.CreateNoWindow = true;
				// "runas" has no effect when UseShellExecute is false, so the process runs with
				// the caller's rights.
				process.StartInfo.Verb = "runas";
				process.StartInfo.RedirectStandardOutput = true;
				process.StartInfo.RedirectStandardError = true;
				process.OutputDataReceived += new DataReceivedEventHandler (OnFFMPEGOutDataRecived);
				process.ErrorDataReceived += new DataReceivedEventHandler (OnFFMPEGOutDataRecived);
				process.Start ();
				process.BeginOutputReadLine ();
				process.BeginErrorReadLine ();
				// This blocks the calling thread until the encoder exits. When called from a
				// MonoBehaviour, the whole frame loop freezes for the full encode.
				process.WaitForExit ();
				process.CancelOutputRead ();
				process.CancelErrorRead ();
				UnityEngine.Debug.Log (ffmpeg_output);
				// "Ok" means that the encoder exited with code 0; a failed encode returns its exit code.
				return process.ExitCode == 0 ? "Ok" : "ffmpeg exited with code " + process.ExitCode;

            }
            catch (Exception ex)
            {
                // On failure the exception message is returned in place of "Ok". Callers compare
                // the result against the literal "Ok".
                return ex.Message;
            }

        }

		static void OnFFMPEGOutDataRecived (object sender, DataReceivedEventArgs args)
		{
			// Output lines are appended with no separator; each run clears the buffer. Events may
			// arrive on two pool threads at once, so appends take turns.
			lock (ffmpeg_output_lock)
			{
				ffmpeg_output += args.Data;
			}
		}

        /// <summary>
        /// Wraps the value in double quotes and backslash-escapes any embedded quotes, so paths
        /// with spaces stay one argument.
        /// </summary>
        internal static string QuoteArgument(string value)
        {
            return "\"" + value.Replace("\"", "\\\"") + "\"";
        }

        /// <summary>
        /// Each existing file adds one -i input. Missing, null or empty paths are skipped because
        /// File.Exists returns false for them. With no inputs the result is an empty string and the
        /// video has no audio.
        /// </summary>
        private static string GetAudioFfmpegSettings(string backAudioPath, string frontAudioPath, string audioPath)
        {
            string audioSettings = "";
            int audioCount = 0;

            if (File.Exists(backAudioPath))
            {
                audioCount += 1;
                audioSettings += string.Format(" -i {0}", QuoteArgument(backAudioPath));
            }

            if (File.Exists(frontAudioPath))
            {
                audioCount += 1;
                audioSettings += string.Format(" -i {0}", QuoteArgument(frontAudioPath));
            }

            if (File.Exists(audioPath))
            {
                audioCount += 1;
                audioSettings += string.Format(" -i {0}", QuoteArgument(audioPath));
            }

            if (audioCount > 0)
            {
                // With two tracks this is amix=inputs=2, downmixed to stereo. duration=first ends
                // the mix when the first audio input ends. That first input is whichever listed
                // file exists first, not necessarily the back track.
                audioSettings += string.Format(" -filter_complex \"amix=inputs={0}:duration=first\" -ac 2", audioCount);
            }

            return audioSettings;
        }

        /// <summary>
        /// Returns the codec options plus the quoted output path, not just a name. The container is
        /// chosen by the extension in name, which the encoder reads.
        /// </summary>
        public static string GetVideoName(string folderPath, string name, VideoType videoType)
        {
            string file_name;
            switch (videoType)
            {
                case VideoType.Mp4:
                    file_name = " -vcodec mpeg4 -b 500M " + QuoteArgument(folderPath + "/" + name);
                    break;
                case VideoType.Avi:
                    file_name = " -vcodec mpeg4 -b 50M " + QuoteArgument(folderPath + "/" + name);
                    break;
                case VideoType.Mov:
                    // Png codec with bgra keeps the alpha channel in Mov output.
                    file_name = " -vcodec png -pix_fmt bgra -b 50M " + QuoteArgument(folderPath + "/" + name);
                    break;
                case VideoType.Webm:
                    // VP8 with yuva420p plus the alpha_mode metadata keeps transparency in Webm;
                    // libvpx encodes transparency only without alternate reference frames.
                    file_name = " -c:v libvpx -auto-alt-ref 0 -pix_fmt yuva420p -metadata:s:v:0 alpha_mode=\"1\" -b 50M " + QuoteArgument(folderPath + "/" + name);
                    break;
                default:
                    file_name = " -vcodec mpeg4 -b 50M " + QuoteArgument(folderPath + "/" + name);
                    break;
            }

            return file_name;
        }
    }
}
