/*
 * Runs ffprobe and ffmpeg as child processes to read a video's stream info and to convert it to
 * Theora video files plus a Vorbis audio track. A probe request runs ffprobe to completion on the
 * calling thread and hands the parsed ProbeInfo to its callback. A conversion starts ffmpeg, then
 * a coroutine polls it, optionally runs the alpha-matte pass, and probes the output to decide
 * success. The process fields and the probe text buffers are shared by both paths, and the probe
 * info's format.filename carries the source path from the probe into ConvertVideo.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Diagnostics;
using UnityEngine.Events;

namespace FFMPEG
{
    public class VideoConverter : MonoBehaviour
    {
        /// <summary>
        /// Copied from MovieConverter on Start; when true, the coroutine runs the second,
        /// alpha-matte ffmpeg pass after the main one.
        /// </summary>
        public bool UsesAlpha = false;
        /// <summary>
        /// Collects ffmpeg's stdout and stderr lines joined with no separator; the coroutine only
        /// logs it.
        /// </summary>
        private string ffmpeg_output = "";

        private Coroutine convertingHandle;

        public void RequestVideoProbe(string videoPath, UnityAction<ProbeInfo> okAction, UnityAction<string> errorAction)
        {
            string ffprobePath = FfmpegMain.InitializeFfprobePath();
            // ffprobe prints format and stream info as JSON on stdout, and -loglevel error keeps
            // stderr empty unless something fails, which the error check relies on.
            string parameters = String.Format(" -i \"{0}\" -show_format -show_streams -loglevel error -print_format json", videoPath);

            streamsProbe = new Process();
            streamsProbe.StartInfo.FileName = ffprobePath;
            streamsProbe.StartInfo.Arguments = parameters;
            streamsProbe.StartInfo.UseShellExecute = false;
            streamsProbe.StartInfo.CreateNoWindow = true;
            streamsProbe.StartInfo.Verb = "runas";
            streamsProbe.StartInfo.RedirectStandardOutput = true;
            streamsProbe.StartInfo.RedirectStandardError = true;

            streamsProbe.OutputDataReceived += OnProbeOutDataRecived;
            streamsProbe.ErrorDataReceived += OnProbeOutErrorRecived;

            // Starts and waits for the probe on this thread, so a callback has already run before
            // this method returns.
            HandleProbeRequestingProcess(videoPath, okAction, errorAction);
        }

        private void OnProbeOutDataRecived(object sender, DataReceivedEventArgs args)
        {
            // Lines arrive on a worker thread without their line breaks; the final null at end of
            // stream appends nothing.
            streamsProbeOutput += args.Data;
        }

        private void OnProbeOutErrorRecived(object sender, DataReceivedEventArgs args)
        {
            streamsProbeErrorOutput += args.Data;
        }

        private Process streamsProbe;
        private string streamsProbeOutput = "";
        private string streamsProbeErrorOutput = "";

        /// <summary>
        /// Clears both buffers first so that text from an earlier probe cannot leak into this
        /// result.
        /// </summary>
        private void HandleProbeRequestingProcess(string videoPath, UnityAction<ProbeInfo> okAction, UnityAction<string> errorAction)
        {
            streamsProbeOutput = "";
            streamsProbeErrorOutput = "";

            try
            {
                // A missing executable or any other start failure goes to errorAction, and nothing
                // is parsed.
                streamsProbe.Start();
            }
            catch (Exception e)
            {
                errorAction(e.Message);
                return;
            }

            streamsProbe.BeginOutputReadLine();
            streamsProbe.BeginErrorReadLine();

            // Blocks the caller until ffprobe exits; when called from the main thread, frames stop
            // for the length of the probe.
            streamsProbe.WaitForExit();

            streamsProbe.CancelOutputRead();
            streamsProbe.CancelErrorRead();

            // Any stderr text counts as failure even if JSON was printed; otherwise the whole of
            // stdout is parsed as one JSON document.
            if (string.IsNullOrEmpty(streamsProbeErrorOutput))
            {
                UnityEngine.Debug.Log(streamsProbeOutput);

                ProbeInfo info = JsonUtility.FromJson<ProbeInfo>(streamsProbeOutput);
                // Replaces the name ffprobe reported with the exact path passed in, so
                // ConvertVideo reads its source from here and MovieConverter can compare it with
                // the path it picked last.
                info.format.filename = videoPath;
                okAction(info);
            }
            else
            {
                errorAction(streamsProbeErrorOutput);
            }
        }
        
        /// <summary>
        /// ffmpeg is the main conversion run and alpha is the optional matte pass; both are
        /// replaced on every ConvertVideo call and read later by the coroutine.
        /// </summary>
        private Process ffmpeg;
        private Process alpha;

        public void ConvertVideo(ConvertVideoData data, UnityAction<string, ProbeInfo> okAction, UnityAction<string> errorAction)
        {
            // Stopping the earlier coroutine means the earlier request's callbacks never fire,
            // even if its process finishes later.
            if(convertingHandle != null)
            {
                StopCoroutine(convertingHandle);
            }

            string ffmpegPath = FfmpegMain.InitializeFfmpegPath();

            string sourcePath = data.info.format.filename;
            // One run with two outputs: -map 0:v sends only the video stream to the Theora file,
            // and -y overwrites existing outputs without asking.
            string parameters = String.Format(" -y -i \"{0}\" -map 0:v -codec:v libtheora -pix_fmt yuv420p -qscale:v 100 \"{1}\"", sourcePath, data.resVideoPath);

            // The audio output is added only when the probe listed a stream of type audio, so a
            // silent source gets no audio file.
            if(data.info.streams.FindIndex(stream => stream.codec_type.Equals("audio")) > -1)
            {
                parameters += string.Format(" -vn -codec:a libvorbis \"{0}\"", data.resAudioPath);
            }

            // The filter splits each frame into two copies, forces one to maximum and the other to
            // minimum RGB values, and overlays them, so the picture depends only on the source's
            // alpha channel.
            string alphaParameters = String.Format(" -i \"{0}\" -map 0:v -codec:v libtheora -qscale:v 100 -b 9000k -vf \"[in] format=rgba, split [T1], fifo, lutrgb=r=maxval:g=maxval:b=maxval, [T2] overlay [out]; [T1] fifo, lutrgb=r=minval:g=minval:b=minval [T2]\" \"{1}\"", sourcePath, data.resAlphaVideoPath);

            try
            {
                ffmpeg = new Process();

                ffmpeg.StartInfo.FileName = ffmpegPath;
                ffmpeg.StartInfo.Arguments = parameters;
                ffmpeg.StartInfo.UseShellExecute = false;
                ffmpeg.StartInfo.CreateNoWindow = true;
                ffmpeg.StartInfo.Verb = "runas";
                ffmpeg.StartInfo.RedirectStandardOutput = true;
                ffmpeg.StartInfo.RedirectStandardError = true;
                ffmpeg.OutputDataReceived += OnFFMPEGOutDataRecived;
                // Both streams share one handler, since ffmpeg writes its progress log to stderr.
                ffmpeg.ErrorDataReceived += OnFFMPEGOutDataRecived;

                // The alpha process is only configured here; the coroutine starts it once the main
                // run has finished.
                alpha = new Process();

                alpha.StartInfo.FileName = ffmpegPath;
                alpha.StartInfo.Arguments = alphaParameters;
                alpha.StartInfo.UseShellExecute = false;
                alpha.StartInfo.CreateNoWindow = true;
                alpha.StartInfo.Verb = "runas";

                // Started here, so that a start failure reaches the catch below.
                ffmpeg.Start();

                // Reading has to begin after Start; the redirected pipes are drained
                // asynchronously, so ffmpeg does not stall on a full pipe buffer.
                ffmpeg.BeginOutputReadLine();
                ffmpeg.BeginErrorReadLine();

                convertingHandle = StartCoroutine(HandleConvertingProcess(okAction, errorAction, data));
            }
            catch (Exception e)
            {
                errorAction(e.Message);
            }
        }

        private void OnFFMPEGOutDataRecived(object sender, DataReceivedEventArgs args)
        {
            ffmpeg_output += args.Data;
        }

        /// <summary>
        /// Success is decided by probing the output file, not by ffmpeg's exit code.
        /// </summary>
        IEnumerator HandleConvertingProcess(UnityAction<string, ProbeInfo> okAction, UnityAction<string> errorAction, ConvertVideoData data)
        {
            // Polling every 0.1 s keeps the main thread running while ffmpeg works.
            while (!ffmpeg.HasExited)
            {
                ffmpeg.Refresh();
                yield return new WaitForSeconds(0.1f);
            }

            ffmpeg.CancelOutputRead();
            ffmpeg.CancelErrorRead();

            // The matte pass runs after the main pass finishes, not alongside it.
            if (UsesAlpha)
            {
                alpha.Start();

                while (!alpha.HasExited)
                {
                    alpha.Refresh();
                    yield return new WaitForSeconds(0.1f);
                }
            }

            UnityEngine.Debug.Log(ffmpeg_output);

			string ffprobePath = FfmpegMain.InitializeFfprobePath();

            string parameters = String.Format(" -i \"{0}\" -show_format -show_streams -loglevel error -print_format json", data.resVideoPath);

            // Same probe setup as in RequestVideoProbe, but on the result file and reusing the
            // shared process field and buffers; it also blocks until ffprobe exits.
            streamsProbe = new Process();
            streamsProbe.StartInfo.FileName = ffprobePath;
            streamsProbe.StartInfo.Arguments = parameters;
            streamsProbe.StartInfo.UseShellExecute = false;
            streamsProbe.StartInfo.CreateNoWindow = true;
            streamsProbe.StartInfo.Verb = "runas";
            streamsProbe.StartInfo.RedirectStandardOutput = true;
            streamsProbe.StartInfo.RedirectStandardError = true;

            streamsProbe.OutputDataReceived += OnProbeOutDataRecived;
            streamsProbe.ErrorDataReceived += OnProbeOutErrorRecived;

            streamsProbeOutput = "";
            streamsProbeErrorOutput = "";

            streamsProbe.Start();

            streamsProbe.BeginOutputReadLine();
            streamsProbe.BeginErrorReadLine();

            streamsProbe.WaitForExit();

            streamsProbe.CancelOutputRead();
            streamsProbe.CancelErrorRead();

            if (string.IsNullOrEmpty(streamsProbeErrorOutput))
            {
                ProbeInfo info = JsonUtility.FromJson<ProbeInfo>(streamsProbeOutput);
                info.format.filename = data.resVideoPath;
                // data.info now describes the converted file, with format.filename set to its
                // output path, and this is what okAction receives.
                data.info = info;
            }
            else
            {
                // If the probe fails, the converted file is missing or broken: the conversion failed.
                UnityEngine.Debug.LogError(streamsProbeErrorOutput);
                errorAction(streamsProbeErrorOutput);
                yield break;
            }

            okAction(data.resVideoPath, data.info);
        }
    }
}
