// A stand-in for the Unity engine: 2D colliders, bodies and overlap queries over the active colliders.
using System.Linq;

namespace UnityEngine
{
    public abstract class Collider2D : Component
    {
        internal abstract float reach { get; }

        internal bool Reaches(Vector2 point, float radius)
        {
            // Distance here counts z as well; Unity's 2D queries ignore z.
            return (transform.position - (Vector3)point).magnitude <= reach + radius;
        }
    }

    // (host) the one shape the scene needs.
    public class CircleCollider2D : Collider2D
    {
        public float radius;

        internal override float reach => radius;
    }

    public class Collision2D
    {
        public GameObject gameObject { get; internal set; }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;

        // Mass 1: the velocity grows by the force over this frame.
        public void AddForce(Vector2 force)
        {
            velocity = velocity + new Vector2(force.x * Time.deltaTime, force.y * Time.deltaTime);
        }
    }

    public static class Physics2D
    {
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius)
        {
            return Object.FindObjectsOfType<Collider2D>().Where(c => c.Reaches(point, radius)).ToArray();
        }

        public static Collider2D OverlapPoint(Vector2 point)
        {
            return OverlapPointAll(point).FirstOrDefault();
        }

        public static Collider2D[] OverlapPointAll(Vector2 point)
        {
            return OverlapCircleAll(point, 0);
        }
    }
}
