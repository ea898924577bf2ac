// Stand-in for the Unity engine: Random, a seeded System.Random. Renders nothing; runs scripts frame by frame.
namespace UnityEngine
{
    public static class Random
    {
        private static System.Random random = new System.Random();

        public static void InitState(int seed)
        {
            random = new System.Random(seed);
        }

        public static float value
        {
            get { return random.Next(0, 0x1000001) / (float)0x1000000; }
        }

        public static float Range(float min, float max)
        {
            return min + (max - min) * value;
        }

        public static int Range(int min, int max)
        {
            if (min < max)
            {
                return random.Next(min, max);
            }
            return min > max ? random.Next(max + 1, min + 1) : min;
        }
    }
}
