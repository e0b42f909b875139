using UnityEngine;

namespace Assets.Plugins.RichUnity.Spawners.ObjectPool
{
    /// <summary>
    /// An object of an ObjectPool: out of the pool while active, back in it once deactivated.
    /// </summary>
    public class PoolableObject : MonoBehaviour
    {
        /// <summary>
        /// The pool it belongs to, set when the pool takes it in.
        /// </summary>
        public ObjectPool Pool { get; internal set; }

        /// <summary>
        /// Tells the pool it is taken, so the pool hands out the longest resting objects first.
        /// </summary>
        public virtual void OnEnable()
        {
            if (Pool != null)
            {
                Pool.OnTaken(gameObject);
            }
        }
    }
}
