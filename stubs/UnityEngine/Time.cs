// Stand-in for UnityEngine.Time: every clock is simulated from the frames StandIn.Frame advances, so runs
// are deterministic. Scaled clocks follow timeScale; the unscaled and realtime clocks do not.
namespace UnityEngine
{
    /// <summary>
    /// Frame timing. deltaTime is the frame's duration times timeScale.
    /// </summary>
    public static class Time
    {
        private static float scale = 1f;

        public static float deltaTime { get; private set; }

        public static float unscaledDeltaTime { get; private set; }

        public static float time { get; private set; }

        public static float unscaledTime { get; private set; }

        public static float realtimeSinceStartup { get; private set; }

        public static int frameCount { get; private set; }

        public static float timeScale
        {
            get { return scale; }
            set
            {
                if (value < 0f || value > 100f)
                {
                    Debug.LogError("Time.timeScale is out of range. Needs to be between 0 and 100.");
                    return;
                }
                scale = value;
            }
        }

        /// <summary>
        /// Starts a new frame of the given real duration.
        /// </summary>
        internal static void Advance(float frameTime)
        {
            frameCount++;
            unscaledDeltaTime = frameTime;
            deltaTime = frameTime * scale;
            unscaledTime += frameTime;
            realtimeSinceStartup += frameTime;
            time += deltaTime;
        }

        internal static void Reset()
        {
            scale = 1f;
            deltaTime = 0f;
            unscaledDeltaTime = 0f;
            time = 0f;
            unscaledTime = 0f;
            realtimeSinceStartup = 0f;
            frameCount = 0;
        }
    }
}
