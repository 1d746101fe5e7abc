// Stand-in for the Unity engine (UnityEngine).

namespace UnityEngine
{
    public static class Time
    {
        internal static double engTime, engUnscaled;
        public static float time => (float)engTime;
        public static float unscaledTime => (float)engUnscaled;
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get; internal set; }
        /// <summary>
        /// This steps only once per frame, like unscaledTime, whereas Unity reads the real clock,
        /// so its value moves within a frame.
        /// </summary>
        public static float realtimeSinceStartup => (float)engUnscaled;

        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            deltaTime = dt * timeScale;
            engUnscaled += dt;
            engTime += deltaTime;
        }
        internal static void ResetStatics()
        {
            engTime = engUnscaled = 0;
            deltaTime = unscaledDeltaTime = 0;
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
            frameCount = 0;
        }
    }
}
