// Stand-in for Unity's UnityEngine.Time: each frame advances time by 1/captureFramerate when that is
// set, else by the step the engine loop is given, else by real time.
using System.Diagnostics;

namespace UnityEngine
{
    public static class Time
    {
        static readonly Stopwatch s_Clock = Stopwatch.StartNew();
        static double s_LastFrameReal;

        public static float time { get; private set; }
        public static float timeScale { get; set; } = 1f;
        public static int captureFramerate { get; set; }
        internal static int frameCount { get; private set; }
        public static float realtimeSinceStartup { get { return (float)s_Clock.Elapsed.TotalSeconds; } }
        const float maximumDeltaTime = 1f / 3f;

        internal static void NextFrame(float? step)
        {
            double now = s_Clock.Elapsed.TotalSeconds;
            float real = (float)(now - s_LastFrameReal);
            s_LastFrameReal = now;
            float dt = captureFramerate > 0 ? 1f / captureFramerate : step ?? System.Math.Min(real, maximumDeltaTime);
            if (frameCount == 0 && captureFramerate <= 0 && step == null) dt = 0f;
            frameCount++;
            time += dt * timeScale;
        }

        internal static void Reset()
        {
            time = 0f;
            frameCount = 0; timeScale = 1f; captureFramerate = 0;
            s_LastFrameReal = s_Clock.Elapsed.TotalSeconds;
        }
    }
}
