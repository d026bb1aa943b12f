// Stand-in for Unity's Random (UnityEngine is not on this machine).
namespace UnityEngine
{
    public static class Random
    {
        static System.Random rng = new System.Random();

        // Tests seed it for repeatable runs.
        public static void InitState(int seed) { rng = new System.Random(seed); }

        // Upper bound excluded, as in Unity; an empty range gives min.
        public static int Range(int min, int max) => max > min ? rng.Next(min, max) : min;

        public static float Range(float min, float max) => min + (float)rng.NextDouble() * (max - min);

        public static float value => (float)rng.NextDouble();
    }
}
