// A stand-in for the Unity engine, written from the scripts' calls: colliders and the character
// controller as boxes, rigidbodies, animator, audio, renderers, camera, navigation and UI. No
// picture or sound is made; the host prints what would be on screen.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public abstract class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Vector3 center;

        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }

        internal abstract Vector3 LocalSize { get; }

        /// <summary>World centre and half size of the box around this collider.</summary>
        internal void Box(out Vector3 middle, out Vector3 half)
        {
            Transform t = transform;
            middle = t.TransformPoint(center);
            Vector3 h = Vector3.Scale(LocalSize, t.lossyScale) * 0.5f;
            Quaternion r = t.rotation;
            Vector3 ax = r * new Vector3(h.x, 0, 0), ay = r * new Vector3(0, h.y, 0), az = r * new Vector3(0, 0, h.z);
            half = new Vector3(Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x),
                               Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y),
                               Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
        }

        internal bool Overlaps(Collider other)
        {
            Vector3 m1, h1, m2, h2;
            Box(out m1, out h1);
            other.Box(out m2, out h2);
            return Math.Abs(m1.x - m2.x) < h1.x + h2.x && Math.Abs(m1.y - m2.y) < h1.y + h2.y && Math.Abs(m1.z - m2.z) < h1.z + h2.z;
        }

        /// <summary>
        /// Moves this collider's object along y, then x, then z, stopping against solid colliders;
        /// calls onHit with each one touched and the point of contact.
        /// </summary>
        internal CollisionFlags Sweep(Vector3 motion, Action<Collider, Vector3> onHit)
        {
            CollisionFlags flags = CollisionFlags.None;
            float[] move = { motion.y, motion.x, motion.z };
            for (int step = 0; step < 3; step++)
            {
                int axis = step == 0 ? 1 : step == 1 ? 0 : 2;
                float d = move[step];
                if (d == 0) continue;
                Vector3 m1, h1;
                Box(out m1, out h1);
                Collider hit = null;
                foreach (Collider solid in EngineHost.Solids(gameObject))
                {
                    Vector3 m2, h2;
                    solid.Box(out m2, out h2);
                    bool across = true;
                    for (int other = 0; other < 3; other++)
                        if (other != axis && Math.Abs(Get(m1, other) - Get(m2, other)) >= Get(h1, other) + Get(h2, other)) across = false;
                    if (!across) continue;
                    float gap = d > 0 ? (Get(m2, axis) - Get(h2, axis)) - (Get(m1, axis) + Get(h1, axis))
                                      : (Get(m2, axis) + Get(h2, axis)) - (Get(m1, axis) - Get(h1, axis));
                    if (d > 0 && gap >= -1e-3f && gap < d) { d = Math.Max(gap, 0); hit = solid; }
                    if (d < 0 && gap <= 1e-3f && gap > d) { d = Math.Min(gap, 0); hit = solid; }
                }
                Vector3 delta = Vector3.zero;
                Set(ref delta, axis, d);
                transform.position += delta;
                if (hit != null)
                {
                    flags |= axis != 1 ? CollisionFlags.Sides : move[step] < 0 ? CollisionFlags.Below : CollisionFlags.Above;
                    if (onHit != null) onHit(hit, transform.position + delta.normalized * Get(h1, axis));
                }
            }
            return flags;
        }

        internal static float Get(Vector3 v, int i) { return i == 0 ? v.x : i == 1 ? v.y : v.z; }
        internal static void Set(ref Vector3 v, int i, float f) { if (i == 0) v.x = f; else if (i == 1) v.y = f; else v.z = f; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        internal override Vector3 LocalSize { get { return size; } }
    }

    /// <summary>An upright capsule, handled as its bounding box.</summary>
    public class CapsuleCollider : Collider
    {
        public float radius = 0.5f;
        public float height = 2f;
        internal override Vector3 LocalSize { get { return new Vector3(radius * 2, Math.Max(height, radius * 2), radius * 2); } }
    }

    [Flags]
    public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

    public class ControllerColliderHit
    {
        public Collider collider;
        public Vector3 point;
    }

    public class CharacterController : CapsuleCollider
    {
        bool m_Grounded;
        Vector3 m_Velocity;

        public bool isGrounded { get { return m_Grounded; } }
        public Vector3 velocity { get { return m_Velocity; } }

        /// <summary>
        /// Moves along y, then x, then z, stopping against solid colliders; sends
        /// OnControllerColliderHit for each one touched.
        /// </summary>
        public CollisionFlags Move(Vector3 motion)
        {
            // First out of any solid it was put inside, along the shortest way.
            foreach (Collider solid in EngineHost.Solids(gameObject))
            {
                if (!Overlaps(solid)) continue;
                Vector3 m1, h1, m2, h2, push = Vector3.zero;
                Box(out m1, out h1);
                solid.Box(out m2, out h2);
                float best = float.MaxValue;
                for (int axis = 0; axis < 3; axis++)
                {
                    float up = Get(m2, axis) + Get(h2, axis) - (Get(m1, axis) - Get(h1, axis));
                    float down = Get(m2, axis) - Get(h2, axis) - (Get(m1, axis) + Get(h1, axis));
                    float shortest = up < -down ? up : down;
                    if (Math.Abs(shortest) < best) { best = Math.Abs(shortest); push = Vector3.zero; Set(ref push, axis, shortest); }
                }
                transform.position += push;
            }
            CollisionFlags flags = Sweep(motion, (hit, point) =>
                gameObject.SendMessage("OnControllerColliderHit", new ControllerColliderHit { collider = hit, point = point }, SendMessageOptions.DontRequireReceiver));
            m_Grounded = (flags & CollisionFlags.Below) != 0;
            m_Velocity = Time.deltaTime > 0 ? motion / Time.deltaTime : Vector3.zero;
            return flags;
        }
    }

    public enum ForceMode { Force, Impulse }
    public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }

    public struct RaycastHit
    {
        public Vector3 normal;
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        public Vector3 position { get { return transform.position; } set { transform.position = value; } }

        /// <summary>
        /// A non-kinematic body of unit mass moves by the velocity change the force gives, over one
        /// physics step, stopping against solid colliders.
        /// </summary>
        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode)
        {
            if (isKinematic) return;
            Collider body = GetComponent<Collider>();
            if (body) body.Sweep(force * Time.fixedDeltaTime, null);
            else transform.position += force * Time.fixedDeltaTime;
        }
    }

    public static class Physics
    {
        public static Vector3 gravity { get { return new Vector3(0, -9.81f, 0); } }

        /// <summary>Reports no hit: there are no surface normals to follow in the stand-in.</summary>
        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
        {
            hitInfo = new RaycastHit();
            return false;
        }
    }

    [Serializable]
    public class AnimatorControllerParameter
    {
        public string name;
        internal bool m_Value;
    }

    /// <summary>Holds its parameters; it plays no clips, the host sends the animation events.</summary>
    public class Animator : Behaviour
    {
        public AnimatorControllerParameter[] parameters = new AnimatorControllerParameter[0];

        /// <summary>Host hook: the parameters the controller would declare.</summary>
        public void SetParameters(params string[] names)
        {
            parameters = Array.ConvertAll(names, n => new AnimatorControllerParameter { name = n });
        }

        AnimatorControllerParameter Find(string n) { return Array.Find(parameters, p => p.name == n); }
        public void SetBool(string n, bool value) { AnimatorControllerParameter p = Find(n); if (p != null) p.m_Value = value; }
        public bool GetBool(string n) { AnimatorControllerParameter p = Find(n); return p != null && p.m_Value; }
        public void SetTrigger(string n) { SetBool(n, true); }
    }

    public class AudioClip : Object
    {
        public float length;
        /// <summary>Host hook: a blank clip of the given length in seconds.</summary>
        public AudioClip(string clipName, float seconds) { name = clipName; length = seconds; }
    }

    /// <summary>Keeps what it was told to play and when; no sound is made.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1f;
        public bool loop;
        double m_StartTime = -1;
        List<KeyValuePair<AudioClip, double>> m_OneShots = new List<KeyValuePair<AudioClip, double>>();

        public void Play() { PlayDelayed(0); }
        public void PlayDelayed(float delay) { m_StartTime = Time.m_Time + delay; }
        public void Stop() { m_StartTime = -1; m_OneShots.Clear(); }

        /// <summary>Plays the clip once for its length beside the source's own; clip stays as it is.</summary>
        public void PlayOneShot(AudioClip oneShot)
        {
            m_OneShots.RemoveAll(shot => Time.m_Time >= shot.Value + shot.Key.length);
            if (oneShot) m_OneShots.Add(new KeyValuePair<AudioClip, double>(oneShot, Time.m_Time));
        }

        public bool isPlaying { get { return clipsPlaying.Count > 0; } }

        /// <summary>Host hook: the clips playing now, the source's own (held by loop) then its one-shots.</summary>
        public List<AudioClip> clipsPlaying
        {
            get
            {
                List<AudioClip> playing = new List<AudioClip>();
                if (!enabled) return playing;
                if (clip && m_StartTime >= 0 && Time.m_Time >= m_StartTime - 1e-5 && (loop || Time.m_Time < m_StartTime + clip.length))
                    playing.Add(clip);
                foreach (KeyValuePair<AudioClip, double> shot in m_OneShots)
                    if (Time.m_Time < shot.Value + shot.Key.length) playing.Add(shot.Key);
                return playing;
            }
        }

        /// <summary>A disabled source stops, as in Unity.</summary>
        internal override void EngineUpdate() { if (!enabled) Stop(); }
    }

    [Serializable]
    public class Material
    {
        public Color color = Color.white;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material();
    }

    public class MeshRenderer : Renderer { }

    public class ParticleSystem : Component
    {
        bool m_Playing;
        public bool isPlaying { get { return m_Playing; } }
        public void Play() { m_Playing = true; }
        public void Stop() { m_Playing = false; }
    }

    public class Sprite : Object
    {
        /// <summary>Host hook: a blank sprite.</summary>
        public Sprite(string spriteName) { name = spriteName; }
    }

    /// <summary>
    /// A perspective camera looking along +z with a 60 degree vertical field of view over a
    /// 1280 x 720 screen; its own rotation is not used by the projections.
    /// </summary>
    public class Camera : Behaviour
    {
        const float Width = 1280, Height = 720;
        static readonly float ms_TanHalfFov = (float)Math.Tan(30 * Math.PI / 180);

        public static Camera main
        {
            get
            {
                GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
                return go == null ? null : go.GetComponent<Camera>();
            }
        }

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 d = p - transform.position;
            float halfHeight = d.z * ms_TanHalfFov, halfWidth = halfHeight * Width / Height;
            return new Vector3(0.5f + d.x / (2 * halfWidth), 0.5f + d.y / (2 * halfHeight), d.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 v = WorldToViewportPoint(p);
            return new Vector3(v.x * Width, v.y * Height, v.z);
        }

        public Vector3 ScreenToViewportPoint(Vector3 p) { return new Vector3(p.x / Width, p.y / Height, p.z); }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float halfHeight = p.z * ms_TanHalfFov, halfWidth = halfHeight * Width / Height;
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x / Width - 0.5f) * 2 * halfWidth, c.y + (p.y / Height - 0.5f) * 2 * halfHeight, c.z + p.z);
        }
    }
}

namespace UnityEngine.AI
{
    /// <summary>Walks straight toward its destination along x and z; no navigation mesh.</summary>
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        Vector3 m_Destination;
        bool m_HasDestination;
        Vector3 m_Velocity;

        public Vector3 destination
        {
            get { return m_Destination; }
            set { m_Destination = value; m_HasDestination = true; }
        }

        /// <summary>Setting zero stops the agent until the next destination.</summary>
        public Vector3 velocity
        {
            get { return m_Velocity; }
            set { m_Velocity = value; if (value == Vector3.zero) m_HasDestination = false; }
        }

        internal override void EngineUpdate()
        {
            m_Velocity = Vector3.zero;
            if (!enabled || !m_HasDestination || Time.deltaTime <= 0) return;
            Vector3 from = transform.position;
            Vector3 to = new Vector3(m_Destination.x, from.y, m_Destination.z);
            transform.position = Vector3.MoveTowards(from, to, speed * Time.deltaTime);
            m_Velocity = (transform.position - from) / Time.deltaTime;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public Color color = Color.black;
        public int fontSize = 14;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }
}
