// Stand-in for UnityEngine's Time (engine not available here): game time advanced by EngineHost.Step.
namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        /// <summary>Simulated: the sum of the frame steps, so runs repeat exactly.</summary>
        public static float realtimeSinceStartup { get; private set; }
        public static int frameCount { get; private set; }

        internal static void BeginFrame(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            deltaTime = dt;
            time += deltaTime;
            unscaledTime += dt;
            realtimeSinceStartup += dt;
        }

        internal static void ResetTime()
        {
            deltaTime = unscaledDeltaTime = time = unscaledTime = realtimeSinceStartup = 0f;
            frameCount = 0;
        }
    }
}
