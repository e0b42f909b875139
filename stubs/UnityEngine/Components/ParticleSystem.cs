// Stand-in for the Unity engine (not Unity's code): ParticleSystem, which holds its playing state and module values; no particles exist.
namespace UnityEngine
{
    /// <summary>
    /// Holds isPlaying (Play/Stop) and the values of the module the game sets (emission).
    /// Modules are views: setting a value on a module copy changes the system, as in Unity.
    /// </summary>
    public class ParticleSystem : Component
    {
        internal MinMaxCurve rateOverTimeValue = new MinMaxCurve(10f);
        internal bool emissionEnabled = true;

        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
        public void Play(bool withChildren) => isPlaying = true;
        public void Stop() => isPlaying = false;
        public void Stop(bool withChildren) => isPlaying = false;
        public void Pause() => isPlaying = false;

        public void Emit(int count)
        {
        }

        public void Clear()
        {
        }

        public void Clear(bool withChildren)
        {
        }

        public EmissionModule emission => new EmissionModule(this);

        /// <summary>A value that is a constant or a random pick between two constants.</summary>
        public struct MinMaxCurve
        {
            public MinMaxCurve(float constant)
            {
                constantMax = constant;
            }

            public MinMaxCurve(float min, float max)
            {
                constantMax = max;
            }

            public float constantMax { get; set; }

            public float constant
            {
                get => constantMax;
                set => constantMax = value;
            }

            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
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
