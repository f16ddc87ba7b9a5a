// Stand-in for UnityEngine.Time (Unity engine, not available here): frame clocks advanced by Host.Step(dt).
// deltaTime = dt * timeScale (fixedDeltaTime inside FixedUpdate); time and timeSinceLevelLoad add it up;
// realtimeSinceStartup is a virtual clock that adds the unscaled dt (so runs are deterministic).
namespace UnityEngine
{
    public static class Time
    {
        static float _deltaTime, _timeScale = 1f;
        internal static bool inFixedStep;
        internal static float fixedAccumulator;

        public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : _deltaTime; } }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get { return _timeScale; } set { _timeScale = value < 0f ? 0f : value; } }
        public static float time { get; private set; }
        public static float timeSinceLevelLoad { get; internal set; }
        public static float realtimeSinceStartup { get; private set; }
        public static int frameCount { get; private set; }

        internal static void BeginFrame(float dt)
        {
            frameCount++;
            _deltaTime = dt * _timeScale;
            time += _deltaTime;
            timeSinceLevelLoad += _deltaTime;
            realtimeSinceStartup += dt;
        }

        internal static void Reset()
        {
            _deltaTime = 0f;
            _timeScale = 1f;
            fixedDeltaTime = 0.02f;
            inFixedStep = false;
            fixedAccumulator = 0f;
            time = timeSinceLevelLoad = realtimeSinceStartup = 0f;
            frameCount = 0;
        }
    }
}
