// Stand-in for the Unity engine: Time, advanced by the frame loop in simulated seconds. Renders nothing; runs scripts frame by frame.
namespace UnityEngine
{
    public class Time
    {
        internal static double now;
        static double unscaledNow;

        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;

        public static float time
        {
            get { return (float)now; }
        }

        /// <summary>
        /// Advances only by the simulated dt given to Advance, unlike Unity, which reads the real
        /// clock.
        /// </summary>
        public static float realtimeSinceStartup
        {
            get { return (float)unscaledNow; }
        }

        internal static void Advance(float dt)
        {
            unscaledDeltaTime = dt;
            deltaTime = dt * timeScale;
            now += deltaTime;
            unscaledNow += dt;
            frameCount++;
        }

        internal static void Reset()
        {
            now = 0;
            unscaledNow = 0;
            deltaTime = 0f;
            unscaledDeltaTime = 0f;
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
            frameCount = 0;
        }
    }
}
