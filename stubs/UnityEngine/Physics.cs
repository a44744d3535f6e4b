// Stand-in for Unity's physics: raycasts and overlap checks against the enabled Box, Sphere and Capsule colliders
// by their world bounds, trigger enter/exit messages, rigid bodies falling to the ground, CharacterController.Move.
// The ground is the terrain's height (flat, 0) unless a collider stands on it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        private bool _enabled = true;

        public bool enabled
        {
            get => _enabled;
            set => _enabled = value;
        }

        public bool isTrigger { get; set; }
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
        internal bool Live => !Destroyed && _enabled && gameObject.activeInHierarchy;

        protected Bounds World(Vector3 center, Vector3 size)
        {
            // The world-axis box around the turned box, as Unity's bounds.
            var e = Vector3.Scale(transform.lossyScale, size);
            var r = transform.rotation;
            Vector3 x = r * new Vector3(e.x, 0, 0), y = r * new Vector3(0, e.y, 0), z = r * new Vector3(0, 0, e.z);
            var abs = new Vector3(Math.Abs(x.x) + Math.Abs(y.x) + Math.Abs(z.x), Math.Abs(x.y) + Math.Abs(y.y) + Math.Abs(z.y), Math.Abs(x.z) + Math.Abs(y.z) + Math.Abs(z.z));
            return new Bounds(transform.TransformPoint(center), abs);
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        public override Bounds bounds => World(center, size);
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        /// <summary>
        /// Each axis is scaled by its own lossy scale, so a non-uniform scale gives a stretched
        /// box; Unity scales the radius by the largest axis and keeps the sphere round.
        /// </summary>
        public override Bounds bounds => World(center, Vector3.one * radius * 2);
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2;
        public override Bounds bounds => World(center, new Vector3(radius * 2, Math.Max(height, radius * 2), radius * 2));
    }

    public class TerrainCollider : Collider
    {
        /// <summary>
        /// This is a fixed slab with its top at 0, whatever the terrain's position or heights,
        /// while Unity's terrain collider follows the terrain data.
        /// </summary>
        public override Bounds bounds => new Bounds(new Vector3(0, -0.5f, 0), new Vector3(1e6f, 1, 1e6f));
    }

    public class CharacterController : CapsuleCollider
    {
        public bool isGrounded { get; private set; }
        public Vector3 velocity { get; private set; }

        /// <summary>
        /// Only the terrain height stops the move: other colliders are passed through and no
        /// OnControllerColliderHit is sent, unlike Unity.
        /// </summary>
        public CollisionFlags Move(Vector3 motion)
        {
            var pos = transform.position + motion;
            var ground = Terrain.Height(pos) + height / 2 - center.y;
            isGrounded = pos.y <= ground + 0.01f;
            if (isGrounded)
            {
                pos.y = ground;
            }
            velocity = Time.deltaTime > 0 ? (pos - transform.position) / Time.deltaTime : Vector3.zero;
            transform.position = pos;
            return isGrounded ? CollisionFlags.Below : CollisionFlags.None;
        }
    }

    [Flags]
    public enum CollisionFlags
    {
        None = 0,
        Below = 4
    }

    public enum ForceMode
    {
        Force,
        Acceleration,
        Impulse
    }

    public class Rigidbody : Component
    {
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        public float mass { get; set; } = 1;
        public Vector3 velocity { get; set; }

        public void AddForce(Vector3 force) => AddForce(force, ForceMode.Force);

        /// <summary>
        /// The velocity changes at once here and VelocityChange is missing; Unity applies added
        /// forces at the next physics step.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode)
        {
            var scale = mode == ForceMode.Force ? Time.fixedDeltaTime / mass : mode == ForceMode.Impulse ? 1 / mass : mode == ForceMode.Acceleration ? Time.fixedDeltaTime : 1;
            velocity += force * scale;
        }

        internal void Simulate(float dt)
        {
            if (isKinematic || !gameObject.activeInHierarchy)
            {
                return;
            }
            if (useGravity)
            {
                velocity += Physics.gravity * dt;
            }
            if (velocity.sqrMagnitude == 0)
            {
                return;
            }
            var from = transform.position;
            var to = from + velocity * dt;
            var own = gameObject.GetComponentsInChildren<Collider>();
            var hit = Physics.All().Where(c => !c.isTrigger && !own.Contains(c))
                .FirstOrDefault(c => c.bounds.Contains(to) || c is TerrainCollider);
            var ground = Terrain.Height(to);
            if (to.y <= ground || hit != null && hit.bounds.Contains(to))
            {
                if (to.y <= ground)
                {
                    to.y = ground;
                }
                else
                {
                    to = from;
                }
                var other = hit != null && hit.bounds.Contains(to + velocity.normalized * 0.01f) ? hit : null;
                velocity = Vector3.zero;
                transform.position = to;
                gameObject.SendMessage("OnCollisionEnter", new Collision(Vector3.up), SendMessageOptions.DontRequireReceiver);
                return;
            }
            transform.position = to;
        }
    }

    public struct ContactPoint
    {
        public Vector3 normal;
    }

    public class Collision
    {
        public Collision(Vector3 normal)
        {
            contacts = new[] { new ContactPoint { normal = normal } };
        }

        public ContactPoint[] contacts { get; }
    }

    public class ControllerColliderHit
    {
        public Collider collider { get; internal set; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = -5;
        public const int AllLayers = -1;
        public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);

        private static readonly HashSet<(Collider, Collider)> _touching = new HashSet<(Collider, Collider)>();

        internal static IEnumerable<Collider> All() => Object.FindObjectsOfType<Collider>().Where(c => c.Live);

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask = DefaultRaycastLayers) =>
            Raycast(new Ray(origin, direction), out hit, maxDistance, layerMask);

        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask = DefaultRaycastLayers)
        {
            hit = default;
            var best = float.MaxValue;
            // As in Unity, a collider that the ray starts inside is not hit.
            foreach (var c in All().Where(c => !c.isTrigger && (layerMask & 1 << c.gameObject.layer) != 0 && !c.bounds.Contains(ray.origin)))
            {
                // Hits are tested against world bounds boxes and triggers are never hit; Unity
                // tests the real shape and, by default, hits triggers too.
                if (c.bounds.IntersectRay(ray, out var d) && d <= maxDistance && d < best)
                {
                    best = d;
                    hit = new RaycastHit { collider = c, distance = d, point = ray.GetPoint(d) };
                }
            }
            return hit.collider != null;
        }

        /// <summary>
        /// Hits come sorted by distance and no layer is left out, while Unity's RaycastAll gives no
        /// set order and skips the Ignore Raycast layer by default.
        /// </summary>
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = float.PositiveInfinity) =>
            All().Where(c => !c.isTrigger && !c.bounds.Contains(ray.origin)).Select(c => (c, ok: c.bounds.IntersectRay(ray, out var d), d))
                .Where(x => x.ok && x.d <= maxDistance).OrderBy(x => x.d)
                .Select(x => new RaycastHit { collider = x.c, distance = x.d, point = ray.GetPoint(x.d) }).ToArray();

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers) =>
            All().Where(c => (layerMask & 1 << c.gameObject.layer) != 0 && (c.bounds.ClosestPoint(position) - position).sqrMagnitude <= radius * radius).ToArray();

        internal static void Reset() => _touching.Clear();

        // Moves the rigid bodies, then sends OnTriggerEnter/OnTriggerExit for triggers that began or stopped touching.
        internal static void Simulate(float dt)
        {
            foreach (var body in Object.FindObjectsOfType<Rigidbody>())
            {
                body.Simulate(dt);
            }
            var all = All().ToList();
            var now = new HashSet<(Collider, Collider)>();
            // Trigger events fire here with no Rigidbody on either side, while Unity needs one.
            foreach (var trigger in all.Where(c => c.isTrigger))
            {
                foreach (var other in all.Where(o => o != trigger && o.gameObject != trigger.gameObject && !(o is TerrainCollider)))
                {
                    if (trigger.bounds.Intersects(other.bounds))
                    {
                        now.Add((trigger, other));
                    }
                }
            }
            foreach (var pair in now.Where(p => !_touching.Contains(p)).ToList())
            {
                Tell(pair, "OnTriggerEnter");
            }
            foreach (var pair in _touching.Where(p => !now.Contains(p)).ToList())
            {
                Tell(pair, "OnTriggerExit");
            }
            _touching.Clear();
            _touching.UnionWith(now);
        }

        private static void Tell((Collider trigger, Collider other) pair, string message)
        {
            if (pair.trigger)
            {
                pair.trigger.gameObject.SendMessage(message, pair.other, SendMessageOptions.DontRequireReceiver);
            }
            if (pair.other && pair.trigger && !pair.other.isTrigger)
            {
                pair.other.gameObject.SendMessage(message, pair.trigger, SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    public class Terrain : Behaviour
    {
        private static Terrain _active;

        // Found once and kept while it lives, as Unity keeps its active terrain.
        public static Terrain activeTerrain => _active != null ? _active : _active = Object.FindObjectOfType<Terrain>();

        // The island's ground is flat at the terrain object's height.
        public float SampleHeight(Vector3 position) => transform.position.y;

        internal static float Height(Vector3 position)
        {
            var t = activeTerrain;
            return t != null ? t.SampleHeight(position) : 0;
        }
    }
}
