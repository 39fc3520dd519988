// Stand-in for UnityEngine's Random: seeded pseudo-random numbers (ints max-exclusive, floats max-inclusive).
namespace UnityEngine
{
    public static class Random
    {
        // A fixed seed, so runs repeat.
        static readonly System.Random rng = new System.Random(12345);

        public static int Range(int min, int max) => max <= min ? min : (int)(min + (long)(rng.NextDouble() * ((long)max - min)));

        public static float Range(float min, float max)
        {
            float t = rng.Next(0, (1 << 24) + 1) / (float)(1 << 24);
            return min + (max - min) * t;
        }

        public static Vector3 insideUnitSphere
        {
            get
            {
                while (true)
                {
                    Vector3 v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                    if (v.sqrMagnitude <= 1f) return v;
                }
            }
        }
    }
}
