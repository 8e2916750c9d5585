// Stand-in for Unity's engine type Random. Each new scene (Engine.Reset) starts it from the same seed, so a run replays alike.
namespace UnityEngine
{
    public static class Random
    {
        static System.Random rnd = new System.Random(0);

        internal static void Reset() { rnd = new System.Random(0); }

        // max 不含 (同 Unity); min >= max 时返回 min
        public static int Range(int min, int max) { return min >= max ? min : rnd.Next(min, max); }
        // max 含在内
        public static float Range(float min, float max) { return min + (max - min) * value; }
        public static float value { get { return (float)rnd.Next(0, 16777217) / 16777216f; } }
    }
}
