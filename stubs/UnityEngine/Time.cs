// Stand-in for Unity's UnityEngine.Time: simulated, every frame lasts 1/30 s (not the real engine).
namespace UnityEngine
{
    public static class Time
    {
        internal const float FrameTime = 1f / 30f;
        public static int frameCount { get; internal set; }
        internal static float time => frameCount * FrameTime;
        public static float deltaTime => FrameTime;
        public static float fixedDeltaTime => FrameTime;
    }
}
