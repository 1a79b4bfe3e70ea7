// Stand-in for Unity 4's engine objects (UnityEngine.Object, GameObject, Component, Behaviour, MonoBehaviour): names, ids, "destroyed equals null", components and activation; the lifecycle lives in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }

    public class Object
    {
        [NonSerialized] internal int m_InstanceID = Engine.NextId();
        [NonSerialized] internal bool m_Destroyed;
        [NonSerialized] string m_Name = "";

        internal virtual string NameImpl { get { return m_Name; } set { m_Name = value ?? ""; } }
        public string name { get { return NameImpl; } set { NameImpl = value; } }

        // Instantiate of a non-GameObject (an AudioClip...): a plain copy.
        internal Object CloneAsset()
        {
            Object o = (Object)MemberwiseClone();
            o.m_InstanceID = Engine.NextId();
            o.name = name + "(Clone)";
            return o;
        }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_Destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }

        public override string ToString() { return m_Destroyed ? "null" : name + " (" + GetType().FullName + ")"; }

        public static void Destroy(Object obj) { Engine.Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t) { Engine.Destroy(obj, t); }
        public static void DontDestroyOnLoad(Object target) { Engine.DontDestroyOnLoad(target); }
        public static Object FindObjectOfType(Type type) { return Engine.FindObjectOfType(type); }
        public static Object[] FindObjectsOfType(Type type) { return Engine.FindObjectsOfType(type); }
        public static Object Instantiate(Object original) { return Engine.Instantiate(original, false, Vector3.zero, Quaternion.identity); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Engine.Instantiate(original, true, position, rotation);
        }
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> m_Components = new List<Component>();
        [NonSerialized] internal Transform m_Transform;
        [NonSerialized] internal bool m_ActiveSelf = true;
        [NonSerialized] internal bool m_PrefabRoot;        // Host.MakePrefab: this hierarchy is out of the scene
        [NonSerialized] internal bool m_DontDestroyOnLoad;  // set on roots
        [NonSerialized] int m_Layer;
        [NonSerialized] string m_Tag = "Untagged";

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Engine.RegisterObject(this);
            m_Transform = new Transform();
            Engine.Attach(this, m_Transform);
            foreach (Type t in components) AddComponent(t);
        }

        public Transform transform { get { return m_Transform; } }
        /// <summary>
        /// Any int is kept as the layer here, whereas Unity accepts only layers 0 to 31 and logs an
        /// error for any other value.
        /// </summary>
        public int layer { get { return m_Layer; } set { m_Layer = value; } }
        /// <summary>
        /// Any string is accepted as a tag here, and null becomes "Untagged"; Unity rejects a tag
        /// that is not defined in the tag manager.
        /// </summary>
        public string tag { get { return m_Tag; } set { m_Tag = value ?? "Untagged"; } }
        /// <summary>
        /// A tag that is not defined just gives false in this stub, whereas Unity logs an error for
        /// it.
        /// </summary>
        public bool CompareTag(string tag) { return m_Tag == tag; }

        public bool activeSelf { get { return m_ActiveSelf; } }
        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = m_Transform; (object)t != null; t = t.m_Parent)
                    if (!t.m_GameObject.m_ActiveSelf) return false;
                return true;
            }
        }
        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value || m_Destroyed) return;
            List<GameObject> tree = Engine.Subtree(this);
            bool[] before = Engine.ActiveStates(tree);
            m_ActiveSelf = value;
            Engine.Refresh(tree, before);
        }

        // Outside the scene: a prefab hierarchy.
        internal bool IsPrefab { get { return m_Transform.root.m_GameObject.m_PrefabRoot; } }
        internal bool InScene { get { return !m_Destroyed && !IsPrefab; } }

        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform)) return m_Transform;
            Component c = (Component)Activator.CreateInstance(type, true);
            Engine.Attach(this, c);
            return c;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components)
                if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T GetComponent<T>() { Component c = GetComponent(typeof(T)); return (object)c == null ? default(T) : (T)(object)c; }
        public T[] GetComponents<T>()
        {
            List<T> r = new List<T>();
            foreach (Component c in m_Components)
                if (!c.m_Destroyed && c is T t) r.Add(t);
            return r.ToArray();
        }

        public Component GetComponentInChildren(Type type)
        {
            if (!activeInHierarchy) return null;
            foreach (GameObject go in Engine.Subtree(this))
            {
                if (!go.activeInHierarchy) continue;
                Component c = go.GetComponent(type);
                if ((object)c != null) return c;
            }
            return null;
        }
        public T GetComponentInChildren<T>() { Component c = GetComponentInChildren(typeof(T)); return (object)c == null ? default(T) : (T)(object)c; }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> r = new List<T>();
            foreach (GameObject go in Engine.Subtree(this))
            {
                if (!includeInactive && !go.activeInHierarchy) continue;
                foreach (Component c in go.m_Components)
                    if (!c.m_Destroyed && c is T t) r.Add(t);
            }
            return r.ToArray();
        }

        public void SendMessage(string methodName) { Engine.SendMessage(this, methodName, null, false, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { Engine.SendMessage(this, methodName, value, true, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { Engine.SendMessage(this, methodName, null, false, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { Engine.SendMessage(this, methodName, value, true, options); }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject m_GameObject;
        [NonSerialized] internal bool m_Awoken;       // Awake has run
        [NonSerialized] internal bool m_AwakePending; // created during a build: Awake when it ends

        internal override string NameImpl
        {
            get { return (object)m_GameObject != null ? m_GameObject.name : ""; }
            set { if ((object)m_GameObject != null) m_GameObject.name = value; }
        }

        public GameObject gameObject { get { return m_GameObject; } }
        public Transform transform { get { return (object)m_GameObject != null ? m_GameObject.m_Transform : null; } }
        public string tag { get { return m_GameObject.tag; } set { m_GameObject.tag = value; } }

        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

        public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return m_GameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return m_GameObject.GetComponentsInChildren<T>(false); }

        // Engine hooks for built-in components (audio plays on awake, stops when disabled...).
        internal virtual void EngineEnabled() { }
        internal virtual void EngineDisabled() { }
    }

    public class Behaviour : Component
    {
        [NonSerialized] internal bool m_Enabled = true;
        [NonSerialized] internal bool m_Live;    // OnEnable sent, OnDisable not yet
        [NonSerialized] internal bool m_Started;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                Engine.Sync(this);
            }
        }

        public bool isActiveAndEnabled { get { return m_Enabled && (object)m_GameObject != null && m_GameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>
        /// Only the by-name form exists here; Unity also starts a coroutine from an IEnumerator or
        /// from a method name with one argument.
        /// </summary>
        public Coroutine StartCoroutine(string methodName) { return Engine.StartCoroutine(this, methodName, null, false); }
    }

    // A running coroutine; yielding it waits until it ends.
    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal string method;
        internal IEnumerator routine;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitFor;
        internal int startFrame;
        internal bool done;
        internal Coroutine() { }
    }
}
