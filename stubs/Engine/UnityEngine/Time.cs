// Stand-in for UnityEngine.Time: a simulated clock that each frame advances by a fixed step.
namespace UnityEngine
{
    public static class Time
    {
        internal static float Step = 1f / 30f;

        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        /// <summary>
        /// Unity counts real wall-clock seconds here; this stub returns the simulated unscaledTime
        /// instead.
        /// </summary>
        public static float realtimeSinceStartup => unscaledTime;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }

        internal static void Advance()
        {
            frameCount++;
            unscaledDeltaTime = Step;
            unscaledTime += Step;
            deltaTime = Step * timeScale;
            time += deltaTime;
        }
    }
}
