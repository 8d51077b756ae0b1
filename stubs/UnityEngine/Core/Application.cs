// Stand-in for Unity's UnityEngine.Application. dataPath and persistentDataPath are settings
// (UNITY_DATA_PATH, UNITY_PERSISTENT_DATA_PATH) so that each run or test can have its own folders.
using System;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// This stub defines only these three platforms, where Unity's RuntimePlatform has many more.
    /// </summary>
    public enum RuntimePlatform { WindowsEditor = 7, WindowsPlayer = 2, LinuxPlayer = 13 }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;

        public static string productName { get { return Environment.GetEnvironmentVariable("UNITY_PRODUCT_NAME") ?? "Logo Animator"; } }
        public static string dataPath
        {
            get { return Full(Environment.GetEnvironmentVariable("UNITY_DATA_PATH") ?? Path.Combine(AppContext.BaseDirectory, "Data")); }
        }
        public static string streamingAssetsPath { get { return dataPath + "/StreamingAssets"; } }
        public static string persistentDataPath
        {
            get
            {
                var p = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH")
                    ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config/unity3d", "DefaultCompany", productName);
                Directory.CreateDirectory(p);
                return Full(p);
            }
        }
        /// <summary>
        /// This is always false here, where Unity gives true when running inside the Editor.
        /// </summary>
        public static bool isEditor { get { return false; } }
        /// <summary>
        /// This is always LinuxPlayer whatever system runs the stub, where Unity reports the
        /// platform actually running.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static int targetFrameRate { get; set; } = -1;

        static string Full(string p) { return Path.GetFullPath(p).Replace('\\', '/').TrimEnd('/'); }

        public static void Quit() { EngineLoop.RequestQuit(); }
        public static void CancelQuit() { EngineLoop.CancelQuit(); }

        public static void CaptureScreenshot(string filename) { CaptureScreenshot(filename, 1); }
        public static void CaptureScreenshot(string filename, int superSize) { EngineLoop.CaptureScreenshot(filename, Math.Max(1, superSize)); }

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            logMessageReceived?.Invoke(condition, stackTrace, type);
        }
    }
}
