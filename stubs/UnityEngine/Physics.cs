// Stand-in for the Unity engine: Physics (raycasts against collider boxes, trigger enter/exit), Ray, RaycastHit.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Ray
    {
        Vector3 dir;
        public Vector3 origin { get; set; }
        public Vector3 direction { get { return dir; } set { dir = value.normalized; } }
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; dir = direction.normalized; }
        public Vector3 GetPoint(float distance) { return origin + dir * distance; }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; internal set; }
        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        static readonly Dictionary<(Collider, Collider), bool> touching = new Dictionary<(Collider, Collider), bool>();
        // The project's layer collision matrix: pairs of layers whose colliders never meet.
        static readonly HashSet<(int, int)> ignoredLayers = new HashSet<(int, int)>();

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            var key = layer1 < layer2 ? (layer1, layer2) : (layer2, layer1);
            if (ignore) ignoredLayers.Add(key); else ignoredLayers.Remove(key);
        }

        static bool Ignored(int layer1, int layer2)
        {
            return ignoredLayers.Contains(layer1 < layer2 ? (layer1, layer2) : (layer2, layer1));
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(new Ray(origin, direction), out RaycastHit hit, maxDistance, layerMask);
        }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);
        }
        public static bool Raycast(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(ray, out RaycastHit hit, maxDistance, layerMask);
        }

        // The nearest enabled collider on an active object whose layer is in the mask.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            // Every collider is tested as the axis-aligned world box from WorldBox, so spheres,
            // capsules, meshes and rotated boxes are hit where that box is, unlike Unity, which
            // tests each collider's real shape.
            hitInfo = default(RaycastHit);
            bool found = false;
            foreach (Collider col in ActiveColliders())
            {
                if ((layerMask & (1 << col.gameObject.layer)) == 0) continue;
                col.WorldBox(out Vector3 min, out Vector3 max);
                if (!Intersect(ray, min, max, out float dist, out Vector3 normal) || dist > maxDistance) continue;
                if (found && dist >= hitInfo.distance) continue;
                found = true;
                hitInfo = new RaycastHit { point = ray.GetPoint(dist), normal = normal, distance = dist, collider = col };
            }
            return found;
        }

        // Slab test; as in Unity, a ray starting inside a box does not hit it.
        static bool Intersect(Ray ray, Vector3 min, Vector3 max, out float dist, out Vector3 normal)
        {
            Vector3 p = ray.origin;
            if (p.x > min.x && p.x < max.x && p.y > min.y && p.y < max.y && p.z > min.z && p.z < max.z) { dist = 0f; normal = Vector3.zero; return false; }
            float tmin = 0f, tmax = float.PositiveInfinity;
            normal = Vector3.zero;
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
            dist = 0f;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-8f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i]) return false;
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                float sign = -1f;
                if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; sign = 1f; }
                if (t1 > tmin)
                {
                    tmin = t1;
                    normal = new Vector3(i == 0 ? sign : 0f, i == 1 ? sign : 0f, i == 2 ? sign : 0f);
                }
                tmax = Math.Min(tmax, t2);
                if (tmin > tmax) return false;
            }
            dist = tmin;
            return true;
        }

        static List<Collider> ActiveColliders()
        {
            var list = new List<Collider>();
            foreach (GameObject go in PlayerLoop.gameObjects.ToArray())
                if (go.activeInHierarchy)
                    foreach (Component c in go.components) if (c is Collider col && col.enabled && !col.destroyed) list.Add(col);
            return list;
        }

        // Each frame: OnTriggerEnter when a pair with a trigger starts overlapping, OnTriggerExit when it stops.
        internal static void UpdateTriggers()
        {
            List<Collider> cols = ActiveColliders();
            var boxes = new (Vector3 min, Vector3 max)[cols.Count];
            for (int i = 0; i < cols.Count; i++) cols[i].WorldBox(out boxes[i].min, out boxes[i].max);
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    Collider a = cols[i], b = cols[j];
                    // Pairs here need no Rigidbody, while Unity reports trigger contacts only when
                    // at least one of the two objects has a Rigidbody, and checks them in its
                    // fixed physics step rather than in the frame loop.
                    if (!(a.isTrigger || b.isTrigger) || ReferenceEquals(a.gameObject, b.gameObject)) continue;
                    if (Ignored(a.gameObject.layer, b.gameObject.layer)) continue;
                    if (!Overlap(boxes[i], boxes[j])) continue;
                    Rigidbody ra = a.attachedRigidbody;
                    if (ra != null && ra == b.attachedRigidbody) continue;   // parts of one body
                    var key = a.instanceID < b.instanceID ? (a, b) : (b, a);
                    now.Add(key);
                    // Only enter and exit are sent; this stub never sends the OnTriggerStay that
                    // Unity sends on each physics step while a pair keeps overlapping.
                    if (!touching.ContainsKey(key)) { touching[key] = true; Send(key.Item1, key.Item2, "OnTriggerEnter"); }
                }
            foreach (var key in new List<(Collider, Collider)>(touching.Keys))
            {
                if (now.Contains(key)) continue;
                touching.Remove(key);
                if (!key.Item1.destroyed && !key.Item2.destroyed) Send(key.Item1, key.Item2, "OnTriggerExit");
            }
        }

        static bool Overlap((Vector3 min, Vector3 max) a, (Vector3 min, Vector3 max) b)
        {
            return a.min.x <= b.max.x && b.min.x <= a.max.x && a.min.y <= b.max.y && b.min.y <= a.max.y && a.min.z <= b.max.z && b.min.z <= a.max.z;
        }

        static void Send(Collider a, Collider b, string message)
        {
            Notify(a.gameObject, message, b);
            Notify(b.gameObject, message, a);
        }

        static void Notify(GameObject go, string message, Collider other)
        {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed) Messages.Call(mb, message, new object[] { other });
        }

        internal static void Reset() { touching.Clear(); ignoredLayers.Clear(); }
    }
}
