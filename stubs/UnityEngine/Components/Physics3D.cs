// Stand-in for the Unity engine (not Unity's code): the 3D physics components the game holds (Collider, BoxCollider); nothing is simulated.
namespace UnityEngine
{
    /// <summary>Base of the 3D colliders.</summary>
    public class Collider : Component
    {
        /// <summary>Whether it collides (no OnEnable/OnDisable messages, as in Unity).</summary>
        public bool enabled { get; set; } = true;

        public bool isTrigger { get; set; }

        internal virtual Bounds LocalBounds => new Bounds(Vector3.zero, Vector3.zero);

        /// <summary>World box: the local box scaled by the transform's lossy scale, around its position (rotation ignored).</summary>
        public Bounds bounds
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                Bounds local = LocalBounds;
                Vector3 size = Vector3.Scale(local.size, scale);
                return new Bounds(transform.position + Vector3.Scale(local.center, scale),
                    new Vector3(Mathf.Abs(size.x), Mathf.Abs(size.y), Mathf.Abs(size.z)));
            }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        internal override Bounds LocalBounds => new Bounds(center, size);
    }
}
