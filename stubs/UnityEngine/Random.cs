// Stand-in for the Unity engine: Random, the engine's random numbers.
namespace UnityEngine
{
    public static class Random
    {
        static System.Random rnd = new System.Random();

        // Host hook (tests): a fixed seed for repeatable rolls.
        public static void InitState(int seed) { rnd = new System.Random(seed); }

        // Ints: max excluded (min when max <= min), as in Unity.
        public static int Range(int min, int max) { return max <= min ? min : rnd.Next(min, max); }

        // Floats: both ends included.
        public static float Range(float min, float max) { return min + (float)rnd.NextDouble() * (max - min); }
    }
}
