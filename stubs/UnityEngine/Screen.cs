// Stand-in for the Unity engine (UnityEngine).
namespace UnityEngine
{
    public struct Resolution
    {
        public int width, height, refreshRate;
        public override string ToString() => $"{width} x {height} @ {refreshRate}Hz";
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static bool fullScreen { get; set; } = true;
        /// <summary>The sizes the monitor offers, smallest first as Unity lists them; the host may replace them.</summary>
        public static Resolution[] resolutions { get; set; } = Defaults();
        public static Resolution currentResolution => new Resolution { width = width, height = height, refreshRate = 60 };

        static Resolution[] Defaults() => new[] {
            new Resolution { width = 1280, height = 720, refreshRate = 60 },
            new Resolution { width = 1600, height = 900, refreshRate = 60 },
            new Resolution { width = 1920, height = 1080, refreshRate = 60 },
        };

        public static void SetResolution(int w, int h, bool full)
        {
            // Width and height change at once here, while Unity applies a resolution switch only
            // when the current frame ends.
            width = w; height = h; fullScreen = full;
        }

        internal static void ResetStatics()
        {
            width = 1920; height = 1080; fullScreen = true; resolutions = Defaults();
        }
    }
}
