// Stand-in for the Unity engine (UnityEngine).
namespace UnityEngine
{
    /// <summary>No physics runs: colliders give bounds from their transform; the host sends contacts.</summary>
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        protected Vector3 Center => transform.TransformPoint(offset);
        public virtual Bounds bounds => new Bounds(Center, Vector3.zero);
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        public override Bounds bounds
        {
            get
            {
                // The box keeps its scaled size whatever the transform's rotation, unlike Unity,
                // whose bounds enclose the rotated box in world space.
                Vector3 s = transform.lossyScale;
                return new Bounds(Center, new Vector3(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y), 0));
            }
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        public override Bounds bounds
        {
            get { Vector3 s = transform.lossyScale; float d = 2 * radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y)); return new Bounds(Center, new Vector3(d, d, 0)); }
        }
    }

    public class Rigidbody2D : Component
    {
        public bool simulated = true;
        public Vector2 velocity;
    }

    /// <summary>What OnCollisionEnter2D gets; the host or a test makes it.</summary>
    public class Collision2D
    {
        public Collision2D(Collider2D collider) { this.collider = collider; }
        public Collider2D collider { get; }
        public GameObject gameObject => collider?.gameObject;
        public Transform transform => collider?.transform;
    }
}
