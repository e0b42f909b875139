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
        public float angularDrag { get; set; } = 0.05f;
        public RigidbodyConstraints2D constraints { get; set; }
        public RigidbodyInterpolation2D interpolation { get; set; }

        public bool freezeRotation
        {
            get => (constraints & RigidbodyConstraints2D.FreezeRotation) != 0;
            set => constraints = value ? constraints | RigidbodyConstraints2D.FreezeRotation : constraints & ~RigidbodyConstraints2D.FreezeRotation;
        }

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

        public void AddTorque(float torque, ForceMode2D mode = ForceMode2D.Force)
        {
            if (!simulated || bodyType != RigidbodyType2D.Dynamic || mass <= 0f)
            {
                return;
            }
            angularVelocity += mode == ForceMode2D.Impulse ? torque / mass : torque * Time.fixedDeltaTime / mass;
        }
    }

    /// <summary>Base of the 2D colliders: isTrigger, offset, bounds.</summary>
    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }

        /// <summary>The Rigidbody2D on this object or its nearest parent that has one.</summary>
        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();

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
        public float separation { get; internal set; }
        public Collider2D collider { get; internal set; }
        public Collider2D otherCollider { get; internal set; }
        public Rigidbody2D rigidbody { get; internal set; }
        public Rigidbody2D otherRigidbody { get; internal set; }
    }

    /// <summary>
    /// A 2D collision as the receiving object sees it: <see cref="otherCollider"/> is its own
    /// collider, <see cref="collider"/> the one it hit.
    /// </summary>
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
            otherCollider = own;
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
                    otherCollider = own,
                    rigidbody = hit.attachedRigidbody,
                    otherRigidbody = own.attachedRigidbody,
                },
            };
        }

        /// <summary>The collider that was hit.</summary>
        public Collider2D collider { get; internal set; }

        /// <summary>The receiving object's own collider.</summary>
        public Collider2D otherCollider { get; internal set; }

        public Rigidbody2D rigidbody => collider == null ? null : collider.attachedRigidbody;
        public Rigidbody2D otherRigidbody => otherCollider == null ? null : otherCollider.attachedRigidbody;
        public GameObject gameObject => collider == null ? null : collider.gameObject;
        public Transform transform => collider == null ? null : collider.transform;
        public Vector2 relativeVelocity { get; internal set; }
        public ContactPoint2D[] contacts { get; internal set; }
        public int contactCount => contacts.Length;
        public bool enabled { get; internal set; } = true;

        public ContactPoint2D GetContact(int index) => contacts[index];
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
        public float maxMotorTorque { get; set; }
    }

    /// <summary>Base of the 2D joints.</summary>
    public class Joint2D : Behaviour
    {
        public Rigidbody2D connectedBody { get; set; }
        public bool enableCollision { get; set; }
        public float breakForce { get; set; } = float.PositiveInfinity;
        public float breakTorque { get; set; } = float.PositiveInfinity;
        public Rigidbody2D attachedRigidbody => GetComponent<Rigidbody2D>();
    }

    /// <summary>A joint fixed at an anchor point on each body.</summary>
    public class AnchoredJoint2D : Joint2D
    {
        public Vector2 anchor { get; set; }
        public Vector2 connectedAnchor { get; set; }
        public bool autoConfigureConnectedAnchor { get; set; } = true;
    }

    public class HingeJoint2D : AnchoredJoint2D
    {
        public bool useMotor { get; set; }
        public bool useLimits { get; set; }
        public JointMotor2D motor { get; set; }
        public JointAngleLimits2D limits { get; set; }
        public float jointAngle { get; set; }
        public float jointSpeed { get; set; }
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
        public Vector2 anchor { get; set; }
        public Vector2 target { get; set; }
        public bool autoConfigureTarget { get; set; } = true;
        public float maxForce { get; set; } = 1000f;
        public float dampingRatio { get; set; } = 1f;
        public float frequency { get; set; } = 5f;
    }
}
