// Stand-in for the Unity engine (UnityEngine).
namespace UnityEngine
{
    public static class Random
    {
        static System.Random rng = new System.Random();

        public static void InitState(int seed) { rng = new System.Random(seed); }
        /// <summary>Inclusive of both ends.</summary>
        public static float value => (float)(rng.Next(0, 16777217) / 16777216.0);
        /// <summary>max is inclusive.</summary>
        public static float Range(float min, float max) => min + (max - min) * value;
        /// <summary>max is exclusive; max &lt;= min gives min.</summary>
        public static int Range(int min, int max) => max <= min ? min : rng.Next(min, max);
    }
}
