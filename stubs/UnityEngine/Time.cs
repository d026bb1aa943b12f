// Stand-in for Unity's Time (UnityEngine is not on this machine); the frame driver advances it by 1/60 s.
namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float fixedTime { get; private set; }
        public static float deltaTime => 1f / 60f;
        public static float fixedDeltaTime => 1f / 60f;

        internal static void Set(int frame)
        {
            time = (float)(frame / 60.0);
            fixedTime = time;
        }
    }
}
