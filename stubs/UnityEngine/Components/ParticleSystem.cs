// Stand-in for the Unity engine (not Unity's code): ParticleSystem, which holds its playing state and module values; no particles exist.
namespace UnityEngine
{
    /// <summary>
    /// Holds isPlaying (Play/Stop), the count of particles asked for by Emit, and the values of the
    /// modules the game sets (main, emission). Modules are views: setting a value on a module copy
    /// changes the system, as in Unity.
    /// </summary>
    public class ParticleSystem : Component
    {
        internal MinMaxCurve rateOverTimeValue = new MinMaxCurve(10f);
        internal bool emissionEnabled = true;
        internal float durationValue = 5f;
        internal bool loopValue = true;
        internal bool playOnAwakeValue = true;
        internal MinMaxCurve startLifetimeValue = new MinMaxCurve(5f);
        internal MinMaxCurve startSpeedValue = new MinMaxCurve(5f);
        internal MinMaxCurve startSizeValue = new MinMaxCurve(1f);
        internal Color startColorValue = Color.white;

        public bool isPlaying { get; private set; }
        public bool isStopped => !isPlaying;
        public bool isEmitting => isPlaying;

        /// <summary>Particles asked for with Emit since the last Clear.</summary>
        public int particleCount { get; private set; }

        public void Play() => isPlaying = true;
        public void Play(bool withChildren) => isPlaying = true;
        public void Stop() => isPlaying = false;
        public void Stop(bool withChildren) => isPlaying = false;
        public void Pause() => isPlaying = false;
        public void Emit(int count) => particleCount += count;
        public void Clear() => particleCount = 0;
        public void Clear(bool withChildren) => particleCount = 0;

        public MainModule main => new MainModule(this);
        public EmissionModule emission => new EmissionModule(this);

        /// <summary>A value that is a constant or a random pick between two constants.</summary>
        public struct MinMaxCurve
        {
            public MinMaxCurve(float constant)
            {
                constantMin = constant;
                constantMax = constant;
            }

            public MinMaxCurve(float min, float max)
            {
                constantMin = min;
                constantMax = max;
            }

            public float constantMin { get; set; }
            public float constantMax { get; set; }

            public float constant
            {
                get => constantMax;
                set
                {
                    constantMin = value;
                    constantMax = value;
                }
            }

            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
        }

        /// <summary>The system's main settings.</summary>
        public struct MainModule
        {
            private readonly ParticleSystem system;

            internal MainModule(ParticleSystem system)
            {
                this.system = system;
            }

            public float duration { get => system.durationValue; set => system.durationValue = value; }
            public bool loop { get => system.loopValue; set => system.loopValue = value; }
            public bool playOnAwake { get => system.playOnAwakeValue; set => system.playOnAwakeValue = value; }
            public MinMaxCurve startLifetime { get => system.startLifetimeValue; set => system.startLifetimeValue = value; }
            public MinMaxCurve startSpeed { get => system.startSpeedValue; set => system.startSpeedValue = value; }
            public MinMaxCurve startSize { get => system.startSizeValue; set => system.startSizeValue = value; }
            public Color startColor { get => system.startColorValue; set => system.startColorValue = value; }
        }

        /// <summary>The emission settings.</summary>
        public struct EmissionModule
        {
            private readonly ParticleSystem system;

            internal EmissionModule(ParticleSystem system)
            {
                this.system = system;
            }

            public bool enabled { get => system.emissionEnabled; set => system.emissionEnabled = value; }
            public MinMaxCurve rateOverTime { get => system.rateOverTimeValue; set => system.rateOverTimeValue = value; }
        }
    }
}
