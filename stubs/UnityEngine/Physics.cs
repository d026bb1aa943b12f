// Stand-in for Unity's physics types (UnityEngine is not on this machine): nothing is simulated.
// 2D queries test enabled box and circle colliders as axis-aligned shapes from position and lossy scale.
using System;

namespace UnityEngine
{
    public enum ForceMode
    {
        Force = 0,
        Impulse = 1,
        VelocityChange = 2
    }

    public enum ForceMode2D
    {
        Force,
        Impulse
    }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionZ = 8,
        FreezeRotationX = 16,
        FreezeRotationY = 32,
        FreezeRotation = 112
    }

    public enum RigidbodyInterpolation
    {
        None,
        Interpolate
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public struct RaycastHit
    {
        public Vector3 point;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public struct ContactPoint2D
    {
        public Vector2 normal;
    }

    // The host fills these when it delivers a collision message.
    public class Collision
    {
        public GameObject gameObject;
    }

    public class Collision2D
    {
        public Collider2D collider;
        public ContactPoint2D[] contacts = new ContactPoint2D[0];
    }

    public class PhysicMaterial : Object
    {
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public PhysicMaterial material;
    }

    public class BoxCollider : Collider
    {
    }

    public class SphereCollider : Collider
    {
    }

    public class Rigidbody : Component
    {
        public bool isKinematic, useGravity = true;
        public RigidbodyConstraints constraints;
        public RigidbodyInterpolation interpolation;
        public Vector3 velocity, angularVelocity;

        // Mass 1: impulses and velocity changes show at once; continuous forces need a simulation.
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (mode != ForceMode.Force)
                velocity += force;
        }

        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
        {
            if (mode != ForceMode.Force)
                angularVelocity += torque;
        }
    }

    public class Rigidbody2D : Component
    {
        public bool isKinematic;
        public float angularVelocity, rotation;
        public Vector2 velocity;

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            // ForceMode2D.Force does nothing here, and an impulse adds the force to velocity as if
            // the mass were 1, whereas Unity divides by the body's mass.
            if (mode == ForceMode2D.Impulse)
                velocity += force;
        }

        public void AddTorque(float torque, ForceMode2D mode = ForceMode2D.Force)
        {
            // The impulse is taken as if the rotational inertia were 1, whereas Unity divides by
            // the body's inertia; Force mode is dropped.
            if (mode == ForceMode2D.Impulse)
                angularVelocity += torque * Mathf.Rad2Deg;
        }
    }

    public class SpringJoint2D : Behaviour
    {
    }

    public class Collider2D : Behaviour
    {
        public Vector2 offset;

        // World centre and half extents (box) or radius (circle, radius >= 0); false when queries ignore it.
        internal virtual bool Shape(out Vector2 centre, out Vector2 half, out float radius)
        {
            centre = half = Vector2.zero;
            radius = -1f;
            return false;
        }

        internal Vector2 Centre(out Vector3 scale)
        {
            scale = transform.lossyScale;
            return (Vector2)transform.position + new Vector2(offset.x * scale.x, offset.y * scale.y);
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        internal override bool Shape(out Vector2 centre, out Vector2 half, out float radius)
        {
            centre = Centre(out Vector3 s);
            half = new Vector2(Math.Abs(size.x * s.x) / 2f, Math.Abs(size.y * s.y) / 2f);
            radius = -1f;
            return true;
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override bool Shape(out Vector2 centre, out Vector2 half, out float r)
        {
            centre = Centre(out Vector3 s);
            half = Vector2.zero;
            r = radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
            return true;
        }
    }

    /// <summary>
    /// The base Shape returns false, so queries here never find an edge collider, whereas Unity's
    /// OverlapCircle and OverlapBox can hit one.
    /// </summary>
    public class EdgeCollider2D : Collider2D
    {
        public Vector2[] points = new Vector2[0];
    }

    public static class Physics
    {
        // No 3D world: nothing is hit.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            return false;
        }

        /// <summary>
        /// The body is empty, so the pair is not marked, whereas Unity stops the two colliders from
        /// colliding.
        /// </summary>
        public static void IgnoreCollision(Collider a, Collider b, bool ignore = true)
        {
        }
    }

    public static class Physics2D
    {
        public static Collider2D OverlapPoint(Vector2 point) => Overlap(point, Vector2.zero, -1f, -1, out _);

        /// <summary>
        /// The angle is ignored and the box stays axis-aligned, whereas Unity rotates the query box
        /// by it.
        /// </summary>
        public static Collider2D OverlapBox(Vector2 point, Vector2 size, float angle) =>
            Overlap(point, new Vector2(Math.Abs(size.x) / 2f, Math.Abs(size.y) / 2f), -1f, -1, out _);

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask) => Overlap(point, Vector2.zero, radius, layerMask, out _);

        // Only the collider under the origin is found (callers cast with a zero direction).
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance) =>
            new RaycastHit2D { collider = OverlapPoint(origin) };

        static bool Usable(Collider2D c, int layerMask) =>
            c.enabled && c.go.activeInHierarchy && (layerMask & (1 << c.go.layer)) != 0;

        // As in Unity, of several colliders the one with the lowest z is returned.
        static Collider2D Overlap(Vector2 centre, Vector2 half, float radius, int layerMask, out float z)
        {
            Collider2D found = null;
            z = float.MaxValue;
            foreach (Component c in Engine.Live())
                if (c is Collider2D col && Usable(col, layerMask) && c.transform.position.z < z
                    && col.Shape(out Vector2 cc, out Vector2 ch, out float cr) && Touches(cc, ch, cr, centre, half, radius))
                {
                    found = col;
                    z = c.transform.position.z;
                }
            return found;
        }

        // Shapes are a box (radius < 0, half extents) or a circle.
        static bool Touches(Vector2 ca, Vector2 ha, float ra, Vector2 cb, Vector2 hb, float rb)
        {
            if (ra >= 0f && rb >= 0f)
                return Vector2.Distance(ca, cb) <= ra + rb;
            if (ra >= 0f)
                return Touches(cb, hb, rb, ca, ha, ra);
            float dx = Math.Abs(cb.x - ca.x), dy = Math.Abs(cb.y - ca.y);
            if (rb < 0f)
                return dx <= ha.x + hb.x && dy <= ha.y + hb.y;
            float ex = Math.Max(0f, dx - ha.x), ey = Math.Max(0f, dy - ha.y);
            return ex * ex + ey * ey <= rb * rb;
        }
    }
}
