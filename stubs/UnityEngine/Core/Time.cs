// Stand-in for Unity's UnityEngine.Time: a fixed step per frame, scaled by timeScale; realtimeSinceStartup unscaled.
namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float smoothDeltaTime { get { return deltaTime; } }
        public static float fixedTime { get { return time; } }

        /// <summary>
        /// Each frame advances by the step the host passes, not the real elapsed time as in Unity.
        /// </summary>
        internal static void Advance(float fStep)
        {
            unscaledDeltaTime = fStep;
            deltaTime = fStep * timeScale;
            time += deltaTime;
            realtimeSinceStartup += fStep;
            frameCount++;
        }
        internal static void Reset()
        {
            timeScale = 1f; time = 0f; deltaTime = 0f; unscaledDeltaTime = 0f; realtimeSinceStartup = 0f; frameCount = 0;
        }
    }
}
