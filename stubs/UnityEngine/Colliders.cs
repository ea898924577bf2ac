// Stand-in for the Unity engine: colliders, Collision2D and Rigidbody2D. Renders nothing; runs scripts frame by frame.
namespace UnityEngine
{
    public abstract class Collider : Component
    {
        [SerializeField]
        private bool m_Enabled = true;
        public bool isTrigger;

        public bool enabled
        {
            get { return this.m_Enabled; }
            set { this.m_Enabled = value; }
        }

        public abstract Bounds bounds { get; }

        internal static Bounds WorldBounds(Transform t, Vector3 center, Vector3 size)
        {
            Vector3 s = t.lossyScale;
            Quaternion r = t.rotation;
            Vector3 a = r * new Vector3(size.x * s.x, 0f, 0f);
            Vector3 b = r * new Vector3(0f, size.y * s.y, 0f);
            Vector3 c = r * new Vector3(0f, 0f, size.z * s.z);
            Vector3 extent = new Vector3(
                Mathf.Abs(a.x) + Mathf.Abs(b.x) + Mathf.Abs(c.x),
                Mathf.Abs(a.y) + Mathf.Abs(b.y) + Mathf.Abs(c.y),
                Mathf.Abs(a.z) + Mathf.Abs(b.z) + Mathf.Abs(c.z));
            return new Bounds(t.position + r * Vector3.Scale(center, s), extent);
        }

        internal static float MaxScale(Transform t)
        {
            Vector3 s = t.lossyScale;
            return Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        public override Bounds bounds
        {
            get { return WorldBounds(this.transform, this.center, this.size); }
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        public override Bounds bounds
        {
            get
            {
                Bounds b = WorldBounds(this.transform, this.center, Vector3.zero);
                return new Bounds(b.center, Vector3.one * (2f * this.radius * MaxScale(this.transform)));
            }
        }
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        public abstract Bounds bounds { get; }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        public override Bounds bounds
        {
            get { return Collider.WorldBounds(this.transform, this.offset, this.size); }
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        public override Bounds bounds
        {
            get
            {
                Bounds b = Collider.WorldBounds(this.transform, this.offset, Vector3.zero);
                return new Bounds(b.center, new Vector3(2f, 2f, 0f) * (this.radius * Collider.MaxScale(this.transform)));
            }
        }
    }

    public struct ContactPoint2D
    {
        public Vector2 point { get; internal set; }
        public Vector2 normal { get; internal set; }
    }

    public class Collision2D
    {
        public Collider2D collider { get; private set; }
        public Collider2D otherCollider { get; private set; }
        public ContactPoint2D[] contacts { get; private set; }

        /// <summary>
        /// The contacts hold a single approximate point: the other collider's bounds centre clamped
        /// into this collider's bounds, with the normal toward that centre, or up when the two
        /// coincide; Unity takes its contacts from the physics solver.
        /// </summary>
        public Collision2D(Collider2D collider, Collider2D otherCollider)
        {
            this.collider = collider;
            this.otherCollider = otherCollider;
            Bounds b = collider.bounds;
            Vector2 center = otherCollider.bounds.center;
            Vector2 point = new Vector2(Mathf.Clamp(center.x, b.min.x, b.max.x), Mathf.Clamp(center.y, b.min.y, b.max.y));
            Vector2 normal = (center - point).normalized;
            this.contacts = new ContactPoint2D[] { new ContactPoint2D { point = point, normal = normal == Vector2.zero ? Vector2.up : normal } };
        }

        public GameObject gameObject
        {
            get { return this.collider.gameObject; }
        }

        public Transform transform
        {
            get { return this.collider.transform; }
        }
    }

    public enum ForceMode2D
    {
        Force = 0,
        Impulse = 1
    }

    public class Rigidbody2D : Component
    {
        public float mass = 1f;
        public bool isKinematic;
        [System.NonSerialized]
        public Vector2 velocity;
        [System.NonSerialized]
        public float angularVelocity;

        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            // The velocity changes at once, even on a kinematic body, whereas Unity applies forces
            // in its physics step and ignores them on kinematic bodies.
            this.velocity += (mode == ForceMode2D.Impulse ? force : force * Time.fixedDeltaTime) / this.mass;
        }
    }
}
