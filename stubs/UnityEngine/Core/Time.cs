// Stand-in for UnityEngine's Time: frame time that advances by PlayerLoop.FrameTime each frame (scaled by timeScale).
namespace UnityEngine
{
    public sealed class Time
    {
        static double now, unscaledNow;
        static int frames;

        public static float timeScale { get; set; } = 1f;
        public static float time { get { return (float)now; } }
        public static float deltaTime { get { return PlayerLoop.FrameTime * timeScale; } }
        public static float smoothDeltaTime { get { return deltaTime; } }
        public static float unscaledTime { get { return (float)unscaledNow; } }
        public static float unscaledDeltaTime { get { return PlayerLoop.FrameTime; } }
        public static float realtimeSinceStartup { get { return (float)unscaledNow; } }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get { return frames; } }

        internal static double timeAsDouble { get { return now; } }
        internal static void Advance(float step)
        {
            frames++;
            unscaledNow += step;
            now += step * timeScale;
        }
        internal static void ResetTime()
        {
            now = unscaledNow = 0;
            frames = 0;
            timeScale = 1f;
        }
    }
}
