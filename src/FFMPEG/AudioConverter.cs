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

        /// <summary>
        /// Encodes audio to Vorbis at quality 4; paths are quoted so spaces in them survive.
        /// </summary>
        public void ConvertMp3ToOgg(string mp3Path, string oggPath, UnityAction<string> okAction, UnityAction<string> errorAction)
        {
            string parameters = string.Format("-i \"{0}\" -c:a libvorbis -q:a 4 \"{1}\"", mp3Path, oggPath);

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

                StartCoroutine(HandleConvertingProcess(okAction, mp3Path));
            }
            catch (Exception e)
            {
                errorAction(e.Message);
            }
        }

        /// <summary>
        /// Polls every 0.1 s so the main thread stays responsive; okAction gets the source path,
        /// not the ogg path, and the exit code is never checked.
        /// </summary>
        IEnumerator HandleConvertingProcess(UnityAction<string> okAction, string filePath)
        {
            ffmpeg.Start();

            while (!ffmpeg.HasExited)
            {
                ffmpeg.Refresh();
                yield return new WaitForSeconds(0.1f);
            }

            okAction(filePath);
        }
    }
}
