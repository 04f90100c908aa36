// Stand-in for UnityEngine.Time: game time advanced by the player loop, exactly 1/60 s a frame
// (scaled by timeScale); nothing reads the wall clock, so runs repeat exactly.
namespace UnityEngine
{
    public static class Time
    {
        internal const float FrameSeconds = 1f / 60f;

        static float s_TimeScale = 1f;
        // Summed in double so that frame times stay exact multiples of 1/60 s.
        static double s_Time;

        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float fixedDeltaTime { get { return FrameSeconds; } }

        public static float timeScale
        {
            get { return s_TimeScale; }
            set { s_TimeScale = value < 0f ? 0f : value; }
        }

        // One frame later.
        internal static void Advance()
        {
            frameCount++;
            unscaledDeltaTime = FrameSeconds;
            deltaTime = FrameSeconds * s_TimeScale;
            s_Time += s_TimeScale / 60.0;
            time = (float)s_Time;
            realtimeSinceStartup = (float)(frameCount / 60.0);
        }

        internal static void Reset()
        {
            s_TimeScale = 1f;
            s_Time = 0;
            time = 0f;
            deltaTime = 0f;
            unscaledDeltaTime = 0f;
            realtimeSinceStartup = 0f;
            frameCount = 0;
        }
    }
}
