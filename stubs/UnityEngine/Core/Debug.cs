// Stand-in for Unity's UnityEngine.Debug: each message goes to stderr, to the log file
// (persistentDataPath/output_log.txt) and to Application.logMessageReceived.
using System;
using System.IO;

namespace UnityEngine
{
    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    public static class Debug
    {
        [ThreadStatic] static bool s_InLog;

        public static void Log(object message) { Write(LogType.Log, message); }
        public static void LogFormat(string format, params object[] args) { Write(LogType.Log, string.Format(format, args)); }
        public static void LogWarning(object message) { Write(LogType.Warning, message); }
        public static void LogWarningFormat(string format, params object[] args) { Write(LogType.Warning, string.Format(format, args)); }
        public static void LogError(object message) { Write(LogType.Error, message); }
        public static void LogErrorFormat(string format, params object[] args) { Write(LogType.Error, string.Format(format, args)); }
        public static void LogException(Exception exception) { Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? ""); }
        /// <summary>
        /// These always check, unlike Unity's Debug.Assert calls, which are compiled only when
        /// UNITY_ASSERTIONS is defined.
        /// </summary>
        public static void Assert(bool condition) { if (!condition) Write(LogType.Assert, "Assertion failed"); }
        public static void Assert(bool condition, object message) { if (!condition) Write(LogType.Assert, message); }

        static void Write(LogType type, object message, string stackTrace = null)
        {
            var text = message == null ? "Null" : message.ToString();
            // Plain Log messages get an empty stack trace here, whereas Unity attaches a stack
            // trace to them too under its default settings.
            stackTrace = stackTrace ?? (type == LogType.Log ? "" : Environment.StackTrace);
            Console.Error.WriteLine("[" + type + "] " + text);
            if (s_InLog) return;
            s_InLog = true;
            try
            {
                try { File.AppendAllText(Path.Combine(Application.persistentDataPath, "output_log.txt"), "[" + type + "] " + text + "\n"); }
                catch (IOException) { }
                // As in Unity, a handler's exception is logged (here without calling the handlers again).
                try { Application.RaiseLog(text, stackTrace, type); }
                catch (Exception e) { Write(LogType.Exception, e.GetType().Name + ": " + e.Message); }
            }
            finally { s_InLog = false; }
        }
    }
}
