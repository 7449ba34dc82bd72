// Stands in for Unity's engine: plain physics. Rigidbodies move by their velocity each fixed step (no
// gravity, no collision response); colliders are world axis-aligned boxes (spheres round) whose overlaps,
// beginning and ending, give OnTriggerEnter/OnTriggerExit and OnCollisionEnter.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Flags]
    public enum RigidbodyConstraints
    {
        /// <summary>
        /// Unity also has None, FreezePosition and FreezeAll, which this stub lacks.
        /// </summary>
        FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
        FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezeRotation = 112
    }

    /// <summary>
    /// Unity's ForceMode also has Acceleration and VelocityChange; only Force and Impulse exist
    /// here.
    /// </summary>
    public enum ForceMode { Force = 0, Impulse = 1 }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public float mass = 1f;
        public bool useGravity = true, isKinematic;
        public RigidbodyConstraints constraints;

        static Vector3 Change(Vector3 v, float mass, ForceMode mode)
        {
            return mode == ForceMode.Impulse ? v / mass : v / mass * Time.fixedDeltaTime;
        }
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) { velocity += Change(force, mass, mode); }
        /// <summary>
        /// Torque is divided by mass here; Unity divides torque by the inertia tensor and also
        /// takes a ForceMode.
        /// </summary>
        public void AddTorque(Vector3 torque) { angularVelocity += Change(torque, mass, ForceMode.Force); }
        /// <summary>An impulse of power away from the centre, falling off linearly to nothing at radius.</summary>
        public void AddExplosionForce(float power, Vector3 explosionPosition, float radius)
        {
            Vector3 d = transform.position - explosionPosition;
            float dist = d.magnitude;
            if (radius > 0 && dist > radius) return;
            float falloff = radius > 0 ? 1f - dist / radius : 1f;
            // Applied as an impulse, whereas Unity's AddExplosionForce defaults to ForceMode.Force
            // and also takes an upwards modifier.
            AddForce(d.normalized * power * falloff, ForceMode.Impulse);
        }

        internal void Step(float dt)
        {
            RigidbodyConstraints c = constraints;
            if ((c & RigidbodyConstraints.FreezePositionX) != 0) velocity.x = 0;
            if ((c & RigidbodyConstraints.FreezePositionY) != 0) velocity.y = 0;
            if ((c & RigidbodyConstraints.FreezePositionZ) != 0) velocity.z = 0;
            if ((c & RigidbodyConstraints.FreezeRotationX) != 0) angularVelocity.x = 0;
            if ((c & RigidbodyConstraints.FreezeRotationY) != 0) angularVelocity.y = 0;
            if ((c & RigidbodyConstraints.FreezeRotationZ) != 0) angularVelocity.z = 0;
            if (velocity != Vector3.zero) transform.position += velocity * dt;
            float w = angularVelocity.magnitude;
            if (w > 0) transform.rotation = Quaternion.AngleAxis(w * dt * Mathf.Rad2Deg, angularVelocity) * transform.rotation;
        }
    }

    public abstract class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        /// <summary>The Rigidbody on this object or the nearest parent that has one.</summary>
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                    foreach (Component c in t.gameObject.components) if (c is Rigidbody r) return r;
                return null;
            }
        }
        /// <summary>World centre and half extents of the axis-aligned box.</summary>
        internal abstract void Box(out Vector3 centre, out Vector3 half);
        internal static Vector3 Abs(Vector3 v) { return new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z)); }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one, center;
        internal override void Box(out Vector3 c, out Vector3 h)
        {
            c = transform.TransformPoint(center);
            h = Vector3.Scale(size * 0.5f, Abs(transform.lossyScale));
        }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        internal override void Box(out Vector3 c, out Vector3 h)
        {
            Vector3 s = Abs(transform.lossyScale);
            float r = radius * Math.Max(s.x, Math.Max(s.y, s.z));
            // The transform's position is the centre because this stub has no center offset,
            // unlike Unity's SphereCollider.
            c = transform.position;
            h = new Vector3(r, r, r);
        }
    }

    public class CharacterController : Collider
    {
        /// <summary>Moves the transform by the motion; nothing stops it here.</summary>
        public void Move(Vector3 motion) { transform.position += motion; }
        /// <summary>Unity's default capsule: radius 0.5 and height 2, centred on the object.</summary>
        internal override void Box(out Vector3 c, out Vector3 h)
        {
            Vector3 s = Abs(transform.lossyScale);
            float r = 0.5f * Math.Max(s.x, s.z);
            c = transform.position;
            h = new Vector3(r, Math.Max(s.y, r), r);
        }
    }

    /// <summary>
    /// Only the other collider and its object are given; Unity's Collision also carries contacts,
    /// relative velocity, the rigidbody and more.
    /// </summary>
    public class Collision
    {
        public Collider collider { get; internal set; }
        public GameObject gameObject { get { return collider.gameObject; } }
    }

    public struct LayerMask
    {
        static readonly Dictionary<string, int> layers = new Dictionary<string, int>();
        static int next;
        static LayerMask() { Reset(); }
        internal static void Reset()
        {
            layers.Clear();
            layers["Default"] = 0; layers["TransparentFX"] = 1; layers["Ignore Raycast"] = 2; layers["Water"] = 4; layers["UI"] = 5;
            next = 8;
        }
        /// <summary>Each name not met before gets the next free number (from 8 on).</summary>
        public static int NameToLayer(string layerName)
        {
            // An unknown name gets a new layer here, unlike Unity, which returns -1 for a layer
            // name that is not defined.
            if (!layers.TryGetValue(layerName, out int l)) layers[layerName] = l = next++;
            return l;
        }
    }

    public static class Physics
    {
        static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)>();
        static Dictionary<(int, int), Pair> touching = new Dictionary<(int, int), Pair>();

        sealed class Pair { public Collider a, b; public bool trigger; }
        struct Entry { public Collider c; public Vector3 min, max; public Transform root; public int layer; }

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            var key = (Math.Min(layer1, layer2), Math.Max(layer1, layer2));
            if (ignore) ignored.Add(key); else ignored.Remove(key);
        }
        static bool Ignored(int layer1, int layer2)
        {
            return ignored.Contains((Math.Min(layer1, layer2), Math.Max(layer1, layer2)));
        }

        internal static void Reset() { ignored.Clear(); touching.Clear(); }

        static bool Valid(Collider c) { return c.Alive && c.enabled && c.gameObject.Running; }

        internal static void Step(float dt)
        {
            var entries = new List<Entry>();
            var running = Loop.objects.FindAll(g => g.Running);
            foreach (GameObject g in running)
                foreach (Component comp in g.components)
                    if (comp is Rigidbody rb && !rb.isKinematic) rb.Step(dt);
            foreach (GameObject g in running)
                foreach (Component comp in g.components)
                    if (comp is Collider c && c.enabled)
                    {
                        c.Box(out Vector3 centre, out Vector3 half);
                        entries.Add(new Entry { c = c, min = centre - half, max = centre + half, root = g.transform.root, layer = g.layer });
                    }
            entries.Sort((x, y) => x.min.z.CompareTo(y.min.z));
            var now = new Dictionary<(int, int), Pair>();
            var entered = new List<Pair>();
            for (int i = 0; i < entries.Count; i++)
            {
                Entry a = entries[i];
                for (int j = i + 1; j < entries.Count && entries[j].min.z < a.max.z; j++)
                {
                    Entry b = entries[j];
                    if (ReferenceEquals(a.root, b.root) || Ignored(a.layer, b.layer)) continue;
                    if (!(a.min.x < b.max.x && b.min.x < a.max.x && a.min.y < b.max.y && b.min.y < a.max.y)) continue;
                    if (!Round(a, b) || !Round(b, a)) continue;
                    bool trigger = a.c.isTrigger || b.c.isTrigger;
                    // Trigger pairs pass even when neither side has a Rigidbody, whereas Unity
                    // sends trigger messages only when at least one of the colliders has one.
                    if (!trigger && a.c.attachedRigidbody == null && b.c.attachedRigidbody == null) continue;
                    var key = a.c.id < b.c.id ? (a.c.id, b.c.id) : (b.c.id, a.c.id);
                    if (touching.TryGetValue(key, out Pair old) && old.trigger == trigger) { now[key] = old; continue; }
                    var p = new Pair { a = a.c, b = b.c, trigger = trigger };
                    now[key] = p;
                    entered.Add(p);
                }
            }
            var ended = new List<Pair>();
            foreach (var kv in touching)
                if (!now.ContainsKey(kv.Key) && kv.Value.trigger && Valid(kv.Value.a) && Valid(kv.Value.b)
                    && !Ignored(kv.Value.a.gameObject.layer, kv.Value.b.gameObject.layer))
                    ended.Add(kv.Value);
            touching = now;
            // Only enter messages and trigger exits are sent; Unity also sends OnTriggerStay,
            // OnCollisionStay and OnCollisionExit.
            foreach (Pair p in ended) { Tell(p.a, "OnTriggerExit", p.b); Tell(p.b, "OnTriggerExit", p.a); }
            foreach (Pair p in entered)
            {
                if (p.trigger) { Tell(p.a, "OnTriggerEnter", p.b); Tell(p.b, "OnTriggerEnter", p.a); continue; }
                Tell(p.a, "OnCollisionEnter", new Collision { collider = p.b });
                Tell(p.b, "OnCollisionEnter", new Collision { collider = p.a });
            }
        }

        /// <summary>A sphere overlaps only what comes nearer its centre than its radius.</summary>
        static bool Round(Entry sphere, Entry other)
        {
            if (!(sphere.c is SphereCollider)) return true;
            Vector3 centre = (sphere.min + sphere.max) * 0.5f;
            Vector3 nearest = new Vector3(Mathf.Clamp(centre.x, other.min.x, other.max.x),
                Mathf.Clamp(centre.y, other.min.y, other.max.y), Mathf.Clamp(centre.z, other.min.z, other.max.z));
            float r = (sphere.max.x - sphere.min.x) * 0.5f;
            return (nearest - centre).sqrMagnitude < r * r;
        }

        /// <summary>Sends to every script on the collider's object, disabled ones too (as Unity does).</summary>
        static void Tell(Collider c, string message, object arg)
        {
            if (c.gameObject.destroyed) return;
            foreach (Component comp in c.gameObject.components.ToArray())
                if (comp is MonoBehaviour m && !m.destroyed) Loop.Call(m, message, arg, true);
        }
    }
}
