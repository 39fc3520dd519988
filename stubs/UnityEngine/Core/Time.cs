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
        /// <summary>
        /// In this stub it grows by fixed frame steps, not by wall-clock time as in Unity.
        /// </summary>
        public static float realtimeSinceStartup { get { return (float)unscaledNow; } }
        public static int frameCount { get { return frames; } }

        internal static double timeAsDouble { get { return now; } }
        internal static void Advance(float step)
        {
            frames++;
            unscaledNow += step;
            now += step * timeScale;
        }
    }
}
