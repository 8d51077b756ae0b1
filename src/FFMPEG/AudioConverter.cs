using System;
using System.Collections;
using System.Diagnostics;
using UnityEngine;
using UnityEngine.Events;

namespace FFMPEG
{
    public class AudioConverter : MonoBehaviour
    {
        private string _ffmpegPath;

        private static AudioConverter instance;
        public static AudioConverter Instance
        {
            get
            {
                return instance;
            }
        }

        void Awake()
        {
            if (instance == null)
            {
                instance = this;
            }
        }

        private Process ffmpeg;

        private Coroutine convertingHandle;

        /// <summary>
        /// Encodes audio to Vorbis at quality 4; paths are quoted so spaces in them survive.
        /// </summary>
        public void ConvertMp3ToOgg(string mp3Path, string oggPath, UnityAction<string> okAction, UnityAction<string> errorAction)
        {
            string parameters = string.Format("-i \"{0}\" -c:a libvorbis -q:a 4 \"{1}\"", mp3Path, oggPath);

            // A new request cancels the previous wait, so that only the latest conversion reports.
            if (convertingHandle != null)
            {
                StopCoroutine(convertingHandle);
            }

            try
            {
                _ffmpegPath = FfmpegMain.InitializeFfmpegPath();

                UnityEngine.Debug.Log("Audio Convert Parameters - " + _ffmpegPath + " " + parameters);

                ffmpeg = new Process();

                ffmpeg.StartInfo.FileName = _ffmpegPath;
                ffmpeg.StartInfo.Arguments = parameters;
                ffmpeg.StartInfo.UseShellExecute = false;
                ffmpeg.StartInfo.CreateNoWindow = true;
                // Verb takes effect only with UseShellExecute, so it does nothing here.
                ffmpeg.StartInfo.Verb = "runas";
                // Started here, so that a start failure reaches the catch below.
                ffmpeg.Start();

                convertingHandle = StartCoroutine(HandleConvertingProcess(okAction, errorAction, mp3Path));
            }
            catch (Exception e)
            {
                errorAction(e.Message);
            }
        }

        /// <summary>
        /// Polls every 0.1 s so the main thread stays responsive; okAction gets the source path,
        /// not the ogg path, and a nonzero exit code goes to errorAction.
        /// </summary>
        IEnumerator HandleConvertingProcess(UnityAction<string> okAction, UnityAction<string> errorAction, string filePath)
        {
            while (!ffmpeg.HasExited)
            {
                ffmpeg.Refresh();
                yield return new WaitForSeconds(0.1f);
            }

            if (ffmpeg.ExitCode == 0)
            {
                okAction(filePath);
            }
            else
            {
                errorAction("ffmpeg exited with code " + ffmpeg.ExitCode);
            }
        }
    }
}
