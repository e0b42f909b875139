// Stand-in for the Unity engine (not Unity's code): 2D physics components that hold values (Rigidbody2D, colliders, joints, Collision2D); nothing is simulated.
using System;

namespace UnityEngine
{
    public enum RigidbodyType2D
    {
        Dynamic = 0,
        Kinematic = 1,
        Static = 2,
    }

    public enum ForceMode2D
    {
        Force = 0,
        Impulse = 1,
    }

    public enum RigidbodyInterpolation2D
    {
        None = 0,
        Interpolate = 1,
        Extrapolate = 2,
    }

    [Flags]
    public enum RigidbodyConstraints2D
    {
        None = 0,
        FreezePositionX = 1,
        FreezePositionY = 2,
        FreezePosition = 3,
        FreezeRotation = 4,
        FreezeAll = 7,
    }

    /// <summary>
    /// A 2D body. Holds its values; AddForce changes velocity (impulse: force / mass; force:
    /// force * fixedDeltaTime / mass) on a simulated dynamic body. Nothing moves it.
    /// </summary>
    public class Rigidbody2D : Component
    {
        public RigidbodyType2D bodyType { get; set; } = RigidbodyType2D.Dynamic;

        /// <summary>True for a kinematic body; setting it switches between Kinematic and Dynamic.</summary>
        public bool isKinematic
        {
            get => bodyType == RigidbodyType2D.Kinematic;
            set => bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic;
        }

        public bool simulated { get; set; } = true;
        public Vector2 velocity { get; set; }
        public float angularVelocity { get; set; }
        public float mass { get; set; } = 1f;
        public float gravityScale { get; set; } = 1f;
        public float drag { get; set; }
        public RigidbodyConstraints2D constraints { get; set; }
        public RigidbodyInterpolation2D interpolation { get; set; }

        /// <summary>The body's position: its transform's.</summary>
        public Vector2 position
        {
            get => transform.position;
            set => transform.position = new Vector3(value.x, value.y, transform.position.z);
        }

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (!simulated || bodyType != RigidbodyType2D.Dynamic || mass <= 0f)
            {
                return;
            }
            float scale = mode == ForceMode2D.Impulse ? 1f / mass : Time.fixedDeltaTime / mass;
            velocity += force * scale;
        }
    }

    /// <summary>Base of the 2D colliders: isTrigger, offset, bounds.</summary>
    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }

        /// <summary>The collider's box in local units (before the transform).</summary>
        internal virtual Vector2 LocalSize => Vector2.zero;

        /// <summary>World box: offset and size scaled by the transform's lossy scale, around its position (rotation ignored).</summary>
        public Bounds bounds
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                Vector2 size = LocalSize;
                Vector3 center = transform.position + new Vector3(offset.x * scale.x, offset.y * scale.y, 0f);
                return new Bounds(center, new Vector3(Math.Abs(size.x * scale.x), Math.Abs(size.y * scale.y), 0f));
            }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;

        internal override Vector2 LocalSize => size;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;

        internal override Vector2 LocalSize => new Vector2(radius * 2f, radius * 2f);
    }

    public class CapsuleCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;

        internal override Vector2 LocalSize => size;
    }

    /// <summary>A collider from a point outline.</summary>
    public class PolygonCollider2D : Collider2D
    {
        public Vector2[] points { get; set; } = new Vector2[0];

        internal override Vector2 LocalSize => Extent(points);

        internal static Vector2 Extent(Vector2[] pts)
        {
            if (pts == null || pts.Length == 0)
            {
                return Vector2.zero;
            }
            Vector2 min = pts[0];
            Vector2 max = pts[0];
            foreach (Vector2 p in pts)
            {
                min = Vector2.Min(min, p);
                max = Vector2.Max(max, p);
            }
            return max - min;
        }
    }

    /// <summary>A collider along a line of points.</summary>
    public class EdgeCollider2D : Collider2D
    {
        public Vector2[] points { get; set; } = { new Vector2(-0.5f, 0f), new Vector2(0.5f, 0f) };

        internal override Vector2 LocalSize => PolygonCollider2D.Extent(points);
    }

    /// <summary>A point where two 2D colliders touch.</summary>
    public struct ContactPoint2D
    {
        public Vector2 point { get; internal set; }
        public Vector2 normal { get; internal set; }
        public Vector2 relativeVelocity { get; internal set; }
        public Collider2D collider { get; internal set; }
    }

    /// <summary>A 2D collision as the receiving object sees it: <see cref="collider"/> is the one it hit.</summary>
    public class Collision2D
    {
        public Collision2D()
        {
            contacts = new ContactPoint2D[0];
        }

        /// <summary>
        /// The collision seen by <paramref name="own"/> hitting <paramref name="hit"/>: one contact
        /// halfway between the two objects, its normal along relativeVelocity (a head-on impact).
        /// </summary>
        internal Collision2D(Collider2D own, Collider2D hit, Vector2 relativeVelocity)
        {
            collider = hit;
            this.relativeVelocity = relativeVelocity;
            Vector2 point = (own.transform.position + hit.transform.position) / 2f;
            contacts = new[]
            {
                new ContactPoint2D
                {
                    point = point,
                    normal = relativeVelocity.normalized,
                    relativeVelocity = relativeVelocity,
                    collider = hit,
                },
            };
        }

        /// <summary>The collider that was hit.</summary>
        public Collider2D collider { get; internal set; }

        public GameObject gameObject => collider == null ? null : collider.gameObject;
        public Transform transform => collider == null ? null : collider.transform;
        public Vector2 relativeVelocity { get; internal set; }
        public ContactPoint2D[] contacts { get; internal set; }
        public bool enabled { get; internal set; } = true;
    }

    /// <summary>Limits of a hinge, in degrees.</summary>
    [Serializable]
    public struct JointAngleLimits2D
    {
        public float min { get; set; }
        public float max { get; set; }
    }

    /// <summary>The motor of a hinge.</summary>
    [Serializable]
    public struct JointMotor2D
    {
        public float motorSpeed { get; set; }
    }

    /// <summary>Base of the 2D joints.</summary>
    public class Joint2D : Behaviour
    {
        public Rigidbody2D connectedBody { get; set; }
    }

    /// <summary>A joint fixed at an anchor point on each body.</summary>
    public class AnchoredJoint2D : Joint2D
    {
        public Vector2 connectedAnchor { get; set; }
    }

    public class HingeJoint2D : AnchoredJoint2D
    {
        public bool useMotor { get; set; }
        public bool useLimits { get; set; }
        public JointMotor2D motor { get; set; }
        public JointAngleLimits2D limits { get; set; }
    }

    public class SpringJoint2D : AnchoredJoint2D
    {
        public bool autoConfigureDistance { get; set; } = true;
        public float distance { get; set; } = 1f;
        public float dampingRatio { get; set; }
        public float frequency { get; set; } = 1f;
    }

    /// <summary>Pulls its body toward a world target point.</summary>
    public class TargetJoint2D : Joint2D
    {
        public Vector2 target { get; set; }
        public float dampingRatio { get; set; } = 1f;
        public float frequency { get; set; } = 5f;
    }
}
