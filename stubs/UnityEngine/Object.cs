// Stand-in for the Unity engine: objects, components and the scene they live in, written from what
// the game's scripts call. Not Unity's code.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Every GameObject made with new joins Engine.scene and prefabs are taken out of it. Find,
    /// FindWithTag and Destroy work through that list and Engine.
    /// </summary>
    public class Object
    {
        string _name;
        internal bool destroyed;

        public virtual string name { get => _name; set => _name = value; }
        internal virtual bool alive => !destroyed;

        // False for null and for destroyed objects, as the scripts' `if (obj)` expects.
        public static implicit operator bool(Object o) => o is not null && o.alive;

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) =>
            Instantiate(original, position, rotation, null);
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent)
        {
            GameObject g = original.Clone(parent);
            g.name = original.name + "(Clone)";
            g.transform.position = position;
            g.transform.rotation = rotation;
            return g;
        }

        // Takes effect at the end of the frame.
        public static void Destroy(Object obj)
        {
            // Destroying a component is ignored in this stub, unlike Unity, which removes the
            // component from its object.
            if (obj is GameObject g) Engine.doomed.Add(g);
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool template;
        public string tag = "Untagged";
        public int layer;
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }

        // Joins the running scene.
        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            Engine.scene.Add(this);
        }

        /// <summary>
        /// A prefab: a template that never runs, collides or is found; Instantiate makes running clones.
        /// Children parented to it become templates too.
        /// </summary>
        public static GameObject Prefab(string name)
        {
            GameObject g = new GameObject(name);
            g.MakeTemplate();
            return g;
        }

        internal void MakeTemplate()
        {
            template = true;
            Engine.scene.Remove(this);
            foreach (Transform child in transform) child.gameObject.MakeTemplate();
        }

        internal bool running => activeSelf && !destroyed && !template;

        void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            Attach(c);
            if (activeSelf && !template) Engine.Send(c, "OnEnable");
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T t) return t;
            return default;
        }

        public bool CompareTag(string tag) => this.tag == tag;

        public void SetActive(bool value)
        {
            // Deactivating sends nothing here, unlike Unity, which calls OnDisable on the object's
            // scripts.
            bool enabling = value && !activeSelf;
            activeSelf = value;
            if (enabling && !template) SendMessage("OnEnable");
        }

        // Calls the method of that name, private ones included, on every script of this object.
        public void SendMessage(string methodName, object value = null)
        {
            foreach (Component c in components.ToArray()) Engine.Send(c, methodName, value);
        }

        /// <summary>
        /// In this stub the whole argument must equal the name, and only the object's own active
        /// flag is checked. Unity instead reads '/' as a path and skips objects under an inactive
        /// parent.
        /// </summary>
        public static GameObject Find(string name) => Engine.scene.Find(g => g.running && g.name == name);
        public static GameObject FindWithTag(string tag) => Engine.scene.Find(g => g.running && g.tag == tag);
        public static GameObject FindGameObjectWithTag(string tag) => FindWithTag(tag);

        internal GameObject Clone(Transform parent)
        {
            GameObject g = new GameObject(name) { tag = tag, layer = layer, activeSelf = activeSelf };
            g.transform.position = transform.position;
            g.transform.rotation = transform.rotation;
            g.transform.localScale = transform.localScale;
            foreach (Component c in components)
                if (!(c is Transform)) g.Attach(c.Copy());
            g.transform.SetParent(parent);
            foreach (Transform child in transform) child.gameObject.Clone(g.transform);
            return g;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        internal override bool alive => gameObject.alive;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        // Fields are copied; lists and dictionaries are copied too, so that clones share none.
        internal Component Copy()
        {
            Component c = (Component)MemberwiseClone();
            for (System.Type t = GetType(); t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.FieldType.IsArray && f.GetValue(c) is ICollection items)
                        f.SetValue(c, System.Activator.CreateInstance(f.FieldType, items));
            if (c is MonoBehaviour b) b.started = false;
            return c;
        }
    }

    public class Transform : Component, IEnumerable
    {
        readonly List<Transform> children = new List<Transform>();
        Transform _parent;

        // World position: a parent's move does not carry its children.
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Transform parent { get => _parent; set => SetParent(value); }
        public int childCount => children.Count;

        public void SetParent(Transform p)
        {
            _parent?.children.Remove(this);
            _parent = p;
            if (p is null) return;
            p.children.Add(this);
            if (p.gameObject.template && !gameObject.template) gameObject.MakeTemplate();
        }

        // A path such as "sound/BGM_game"; inactive children are found too.
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
                if ((t = t.children.Find(c => c.name == part)) is null) return null;
            return t;
        }

        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        // The part before the first yield runs at once.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine co = new Coroutine(this, routine);
            if (co.Step()) Engine.coroutines.Add(co);
            return co;
        }
    }

    public class Coroutine
    {
        internal readonly MonoBehaviour owner;
        readonly IEnumerator routine;
        int frame;
        double wake;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        // `null` resumes on the next frame, WaitForSeconds once its seconds of Time.time have passed.
        internal bool due => Engine.frame > frame && Engine.clock >= wake - 1e-4;

        internal bool Step()
        {
            if (!routine.MoveNext()) return false;
            frame = Engine.frame;
            // Here any yielded value other than WaitForSeconds resumes on the next frame, unlike
            // Unity, where yielding another Coroutine waits for it to finish.
            wake = Engine.clock + (routine.Current is WaitForSeconds w ? w.seconds : 0);
            return true;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }
}
