using UnityEngine;

namespace Assets.Plugins.RichUnity.ParticleSystems
{
    /// <summary>
    /// Emits Count particles at once from the ParticleSystem beside it.
    /// </summary>
    [RequireComponent(typeof(ParticleSystem))]
    public class BurstPS : MonoBehaviour
    {
        public int Count = 10;

        public void Burst()
        {
            var particles = GetComponent<ParticleSystem>();
            if (particles != null)
            {
                particles.Emit(Count);
            }
        }
    }
}
