// Stand-in for the Unity engine's physics, as far as the game's rules need it: axis-aligned box colliders,
// trigger and collision events between them, raycasts and sphere checks. No forces are simulated.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
    [Flags]
    public enum RigidbodyConstraints {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezePosition = 14,
        FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezeRotation = 112, FreezeAll = 126
    }

    public class Rigidbody : Component {
        public float mass = 1;
        public bool useGravity = true;
        public bool isKinematic;
        public RigidbodyConstraints constraints;
        public Vector3 velocity;
    }

    public class Collider : Component {
        [SerializeField] bool m_Enabled = true;
        public bool isTrigger;
        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
        internal virtual Bounds worldBounds => new Bounds(transform.position, Vector3.zero);
        public Bounds bounds => worldBounds;
    }

    public class BoxCollider : Collider {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        internal override Bounds worldBounds {
            get {
                Vector3 s = transform.lossyScale;
                return new Bounds(transform.TransformPoint(center), new Vector3(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y), Mathf.Abs(size.z * s.z)));
            }
        }
    }

    public class Collision {
        public Collider collider { get; internal set; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
        public Rigidbody rigidbody => collider.attachedRigidbody;
    }

    public struct RaycastHit {
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
        public Collider collider { get; internal set; }
        public Transform transform => collider?.transform;
    }

    public static class Physics {
        static Dictionary<(Collider, Collider), bool> touching = new Dictionary<(Collider, Collider), bool>();
        static readonly HashSet<(int, int)> ignoredLayers = new HashSet<(int, int)>();

        // The project's layer collision matrix: pairs of layers whose colliders never meet.
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true) {
            var key = (Math.Min(layer1, layer2), Math.Max(layer1, layer2));
            if (ignore) ignoredLayers.Add(key); else ignoredLayers.Remove(key);
        }

        static bool LayersMeet(Collider a, Collider b) {
            int la = a.gameObject.layer, lb = b.gameObject.layer;
            return !ignoredLayers.Contains((Math.Min(la, lb), Math.Max(la, lb)));
        }

        static IEnumerable<Collider> Colliders() =>
            EngineHost.liveObjects.Where(g => !g.destroyed && g.activeInHierarchy)
                .SelectMany(g => g.components).OfType<Collider>().Where(c => !c.destroyed && c.enabled);

        static IEnumerable<Collider> InMask(int layerMask) => Colliders().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0);

        // Pairs of overlapping colliders, one side with a Rigidbody, raise their enter, stay and exit events.
        internal static void Simulate() {
            List<Collider> all = Colliders().ToList();
            var now = new Dictionary<(Collider, Collider), bool>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++) {
                    Collider a = all[i], b = all[j];
                    Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    // The isKinematic flag is never read here, so two overlapping colliders on
                    // kinematic rigidbodies still raise OnCollision events, which Unity does not
                    // send for such a pair.
                    if ((ra == null && rb == null) || ra == rb || !LayersMeet(a, b) || !a.worldBounds.Intersects(b.worldBounds)) continue;
                    now[(a, b)] = a.isTrigger || b.isTrigger;
                }
            foreach (var pair in now) Raise(pair.Key, pair.Value, touching.ContainsKey(pair.Key) ? "Stay" : "Enter");
            foreach (var pair in touching.Where(p => !now.ContainsKey(p.Key)).ToList())
                if (pair.Key.Item1 && pair.Key.Item2) Raise(pair.Key, pair.Value, "Exit");
            touching = now;
        }

        static void Raise((Collider a, Collider b) pair, bool trigger, string phase) {
            Send(pair.a, pair.b, trigger, phase);
            Send(pair.b, pair.a, trigger, phase);
        }

        static void Send(Collider self, Collider other, bool trigger, string phase) {
            if (!self || !other || !self.gameObject.activeInHierarchy) return;
            object arg = trigger ? (object)other : new Collision { collider = other };
            foreach (MonoBehaviour mb in self.gameObject.GetComponents<MonoBehaviour>())
                if (mb.isActiveAndEnabled) EngineHost.Call(mb, (trigger ? "OnTrigger" : "OnCollision") + phase, arg);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) {
            hitInfo = default(RaycastHit);
            bool found = false;
            // A ray that starts inside a collider does not hit it.
            foreach (Collider c in InMask(layerMask).Where(c => !c.isTrigger && !c.worldBounds.Contains(ray.origin))) {
                if (Intersect(ray, c.worldBounds, out float d) && d <= maxDistance && (!found || d < hitInfo.distance)) {
                    hitInfo = new RaycastHit { collider = c, distance = d, point = ray.GetPoint(d) };
                    found = true;
                }
            }
            return found;
        }

        /// <summary>
        /// The mask ~0 includes every layer, unlike Unity's default mask, which leaves out the
        /// Ignore Raycast layer.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) => Raycast(ray, out hitInfo, maxDistance, ~0);

        static bool Intersect(Ray ray, Bounds b, out float distance) {
            float tmin = 0, tmax = float.MaxValue;
            distance = 0;
            for (int i = 0; i < 3; i++) {
                float o = ray.origin[i], d = ray.direction[i], min = b.min[i], max = b.max[i];
                if (Mathf.Abs(d) < 1e-8f) { if (o < min || o > max) return false; continue; }
                float t1 = (min - o) / d, t2 = (max - o) / d;
                if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
                tmin = Mathf.Max(tmin, t1); tmax = Mathf.Min(tmax, t2);
                if (tmin > tmax) return false;
            }
            distance = tmin;
            return true;
        }

        static bool Touches(Bounds b, Vector3 center, float radius) {
            Vector3 p = new Vector3(Mathf.Clamp(center.x, b.min.x, b.max.x), Mathf.Clamp(center.y, b.min.y, b.max.y), Mathf.Clamp(center.z, b.min.z, b.max.z));
            return (p - center).sqrMagnitude <= radius * radius;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask) =>
            InMask(layerMask).Where(c => Touches(c.worldBounds, position, radius)).ToArray();

        public static bool CheckSphere(Vector3 position, float radius, int layerMask) => OverlapSphere(position, radius, layerMask).Length > 0;
    }
}
