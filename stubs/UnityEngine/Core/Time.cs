// Stand-in for the Unity engine (not Unity's code): Time, advanced by UnityHost.Step.
namespace UnityEngine
{
    /// <summary>Frame time. UnityHost.Step(dt) sets deltaTime = dt * timeScale and unscaledDeltaTime = dt.</summary>
    public static class Time
    {
        static float scale = 1f;

        public static float deltaTime { get; private set; }

        public static float unscaledDeltaTime { get; private set; }

        public static float time { get; private set; }

        public static float unscaledTime { get; private set; }

        /// <summary>Equals the frame's deltaTime (FixedUpdate runs once per frame here).</summary>
        public static float fixedDeltaTime { get; set; } = 0.02f;

        public static int frameCount { get; private set; }

        public static float timeScale
        {
            get { return scale; }
            set { scale = value < 0f ? 0f : value; }
        }

        internal static void BeginFrame(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            deltaTime = dt * scale;
            fixedDeltaTime = deltaTime;
            time += deltaTime;
            unscaledTime += dt;
        }

        internal static void Reset()
        {
            scale = 1f;
            deltaTime = 0f;
            unscaledDeltaTime = 0f;
            time = 0f;
            unscaledTime = 0f;
            fixedDeltaTime = 0.02f;
            frameCount = 0;
        }
    }
}
