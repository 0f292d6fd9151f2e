// Stand-in for the Unity engine: the frame loop, input, time, physics and scene loading, written
// from what the game's scripts call. Not Unity's code.
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    /// <summary>The frame loop. The host calls Frame once a frame, after setting Input.keys.</summary>
    public static class Engine
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal static readonly List<GameObject> doomed = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<System.Action> pending = new List<System.Action>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static readonly Dictionary<(System.Type, string), MethodInfo> methods = new Dictionary<(System.Type, string), MethodInfo>();
        internal static int frame;
        internal static double clock;

        public static void Frame(float deltaTime)
        {
            frame++;
            foreach (System.Action a in pending.ToArray()) a();
            pending.Clear();
            Time.deltaTime = deltaTime;
            clock += deltaTime;

            // Start once before a script's first Update, in the order the objects were made.
            for (int i = 0; i < scene.Count; i++)
                foreach (Component c in scene[i].components.ToArray())
                    if (scene[i].running && c is MonoBehaviour b && !b.started)
                    {
                        b.started = true;
                        Send(b, "Start");
                    }
            // Only Start and Update reach scripts in this stub; Unity also sends FixedUpdate and
            // LateUpdate every frame.
            foreach (GameObject g in scene.ToArray())
                foreach (Component c in g.components.ToArray())
                    if (g.running && c is MonoBehaviour b && b.started) Send(b, "Update");

            foreach (Coroutine co in coroutines.ToArray())
                if (!co.owner.alive || co.due && !co.Step()) coroutines.Remove(co);

            Contacts();

            foreach (GameObject g in doomed) Kill(g);
            doomed.Clear();
            Input.EndFrame();
        }

        // Every collider is a unit box around its object; a small skin keeps cells that only touch apart.
        static void Contacts()
        {
            List<Collider> colliders = new List<Collider>();
            foreach (GameObject g in scene)
                if (g.running && g.GetComponent<Collider>() is Collider c) colliders.Add(c);

            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Vector3 d = colliders[i].transform.position - colliders[j].transform.position;
                    if (Mathf.Abs(d.x) < 0.9999f && Mathf.Abs(d.y) < 0.9999f && Mathf.Abs(d.z) < 0.9999f)
                        now.Add((colliders[i], colliders[j]));
                }

            // Contacts need no Rigidbody here, unlike Unity, which sends these messages only when
            // one of the pair has one; no OnTriggerStay, OnCollisionStay or OnCollisionExit is
            // ever sent, though Unity sends them.
            foreach ((Collider a, Collider b) in now)
            {
                if (touching.Contains((a, b))) continue;
                if (a.isTrigger || b.isTrigger)
                {
                    a.gameObject.SendMessage("OnTriggerEnter", b);
                    b.gameObject.SendMessage("OnTriggerEnter", a);
                }
                else
                {
                    a.gameObject.SendMessage("OnCollisionEnter", new Collision(b.gameObject));
                    b.gameObject.SendMessage("OnCollisionEnter", new Collision(a.gameObject));
                }
            }
            foreach ((Collider a, Collider b) in touching)
                if (!now.Contains((a, b)) && a && b && (a.isTrigger || b.isTrigger))
                {
                    a.gameObject.SendMessage("OnTriggerExit", b);
                    b.gameObject.SendMessage("OnTriggerExit", a);
                }
            touching = now;
        }

        static void Kill(GameObject g)
        {
            g.destroyed = true;
            scene.Remove(g);
            g.transform.parent = null;
            foreach (Transform child in g.transform) Kill(child.gameObject);
        }

        // Destroys every object of the running scene at once.
        internal static void Clear()
        {
            foreach (GameObject g in scene) g.destroyed = true;
            scene.Clear();
            doomed.Clear();
            touching.Clear();
        }

        // Messages are methods called by name, private ones included.
        internal static void Send(Component c, string name, object arg = null)
        {
            if (!(c is MonoBehaviour)) return;
            (System.Type, string) key = (c.GetType(), name);
            if (!methods.TryGetValue(key, out MethodInfo m))
                methods[key] = m = c.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null) return;
            try
            {
                m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time => (float)Engine.clock;
    }

    public static class Input
    {
        /// <summary>The keys held this frame, set by the host.</summary>
        public static HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static HashSet<KeyCode> before = new HashSet<KeyCode>();

        public static bool anyKey => keys.Count > 0;
        public static bool GetKey(KeyCode key) => keys.Contains(key);
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key) && !before.Contains(key);
        internal static void EndFrame() => before = new HashSet<KeyCode>(keys);
    }

    /// <summary>
    /// Only these keys exist here; Unity's KeyCode has many more.
    /// </summary>
    public enum KeyCode { A, B, D, M, N, S, V, W, UpArrow, DownArrow, RightArrow, LeftArrow, RightShift, LeftShift }

    public static class Physics
    {
        // True when the ray meets, within maxDistance inclusive, the unit box of an active collider on a layer in the mask.
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
        {
            foreach (GameObject g in Engine.scene)
            {
                if (!g.running || (layerMask & (1 << g.layer)) == 0 || g.GetComponent<Collider>() == null) continue;
                // near starts at 0, so a ray whose origin lies inside a box hits it here, unlike
                // Unity's Raycast, which ignores colliders that contain its origin.
                float near = 0, far = maxDistance + 1e-4f;
                Vector3 p = g.transform.position;
                if (Slab(origin.x, direction.x, p.x, ref near, ref far) && Slab(origin.y, direction.y, p.y, ref near, ref far)
                    && Slab(origin.z, direction.z, p.z, ref near, ref far)) return true;
            }
            return false;
        }

        static bool Slab(float origin, float direction, float center, ref float near, ref float far)
        {
            float lo = center - 0.5f - origin, hi = center + 0.5f - origin;
            if (direction == 0) return lo <= 0 && 0 <= hi;
            near = Mathf.Max(near, Mathf.Min(lo / direction, hi / direction));
            far = Mathf.Min(far, Mathf.Max(lo / direction, hi / direction));
            return near <= far;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => System.Console.WriteLine(message);
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        /// <summary>What builds each scene, registered by the host in place of Unity's scene files.</summary>
        public static readonly Dictionary<string, System.Action> builders = new Dictionary<string, System.Action>();
        static Scene active;

        public static Scene GetActiveScene() => active;

        /// <summary>
        /// Loads at once in this stub, whereas Unity's LoadScene completes in the next frame; a
        /// name with no builder still loads as an empty scene, where Unity reports an error for a
        /// scene not in the build.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            Engine.Clear();
            System.Console.WriteLine("scene " + sceneName);
            active = new Scene { name = sceneName };
            if (builders.TryGetValue(sceneName, out System.Action build)) build();
        }

        // The load happens, and isDone turns true, at the start of the next frame.
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            AsyncOperation op = new AsyncOperation();
            Engine.pending.Add(() => { LoadScene(sceneName); op.isDone = true; });
            return op;
        }
    }
}

namespace UnityEngine
{
    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
    }
}
