// Stand-in for Unity 4's engine loop (no Unity type of its own): the object registry, message calls by reflection, Awake/OnEnable/Start, frames, coroutines, cloning, destruction and scene loads, driven by Host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    internal static class Engine
    {
        sealed class PendingDestroy { public Object obj; public double due; }
        sealed class TriggerPair { public Collider a, b; public int step; }

        static int s_NextId;
        internal static List<GameObject> s_Objects = new List<GameObject>();     // creation order, prefabs included
        internal static List<Component> s_Components = new List<Component>();    // creation order
        static List<Component> s_PendingAwake = new List<Component>();
        static int s_BuildDepth;
        static List<Coroutine> s_Coroutines = new List<Coroutine>();
        static List<PendingDestroy> s_PendingDestroy = new List<PendingDestroy>();
        static Dictionary<long, TriggerPair> s_Pairs = new Dictionary<long, TriggerPair>();
        static int s_Step;
        static double s_FixedAcc;
        static bool s_NeedCompact;
        internal static List<KeyValuePair<string, Action>> s_Scenes = new List<KeyValuePair<string, Action>>();
        internal static string s_SceneName = "";
        static string s_PendingLoad;
        static AsyncOperation s_PendingOp;
        internal static bool s_Quit;

        static readonly Dictionary<(Type, string), MethodInfo[]> s_Methods = new Dictionary<(Type, string), MethodInfo[]>();
        static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();
        static readonly Assembly s_Stubs = typeof(Engine).Assembly;

        internal static int NextId() { return ++s_NextId; }

        internal static void Reset()
        {
            // Objects of the previous run compare equal to null from now on (stale static references).
            foreach (GameObject go in s_Objects)
            {
                go.m_Destroyed = true;
                foreach (Component c in go.m_Components) c.m_Destroyed = true;
            }
            s_Objects = new List<GameObject>();
            s_Components = new List<Component>();
            s_PendingAwake = new List<Component>();
            s_BuildDepth = 0;
            s_Coroutines = new List<Coroutine>();
            s_PendingDestroy = new List<PendingDestroy>();
            s_Pairs = new Dictionary<long, TriggerPair>();
            s_Step = 0;
            s_FixedAcc = 0;
            s_NeedCompact = false;
            s_Scenes = new List<KeyValuePair<string, Action>>();
            s_SceneName = "";
            s_PendingLoad = null;
            s_PendingOp = null;
            s_Quit = false;
            Physics.ResetLayerCollisions();
        }

        // ---- registry and lifecycle ----

        internal static void RegisterObject(GameObject go) { s_Objects.Add(go); }

        internal static void Attach(GameObject go, Component c)
        {
            c.m_GameObject = go;
            go.m_Components.Add(c);
            s_Components.Add(c);
            if (c is Transform) return;
            if (s_BuildDepth > 0) { c.m_AwakePending = true; s_PendingAwake.Add(c); return; }
            Activate(c);
        }

        static bool Running(GameObject go) { return (object)go != null && !go.m_Destroyed && !go.IsPrefab && go.activeInHierarchy; }

        // Awake if due, then OnEnable/OnDisable to match the current state.
        internal static void Activate(Component c)
        {
            if (c.m_Destroyed || c.m_AwakePending) return;
            if (!c.m_Awoken && Running(c.m_GameObject))
            {
                c.m_Awoken = true;
                Call(c, "Awake");
            }
            Sync(c);
        }

        internal static void Sync(Component c)
        {
            Behaviour b = c as Behaviour;
            if ((object)b == null) return;
            bool live = !b.m_Destroyed && b.m_Awoken && b.m_Enabled && Running(b.m_GameObject);
            if (live == b.m_Live) return;
            b.m_Live = live;
            if (live) { b.EngineEnabled(); Call(b, "OnEnable"); }
            else { b.EngineDisabled(); Call(b, "OnDisable"); }
        }

        internal static List<GameObject> Subtree(GameObject root)
        {
            List<GameObject> r = new List<GameObject>();
            AddTree(root.m_Transform, r);
            return r;
        }
        static void AddTree(Transform t, List<GameObject> r)
        {
            r.Add(t.m_GameObject);
            foreach (Transform c in t.m_Children.ToArray()) AddTree(c, r);
        }

        internal static bool[] ActiveStates(List<GameObject> tree)
        {
            bool[] r = new bool[tree.Count];
            for (int i = 0; i < r.Length; i++) r[i] = Running(tree[i]);
            return r;
        }

        // After an activation or parent change: Awake/OnEnable/OnDisable where the state changed.
        internal static void Refresh(List<GameObject> tree, bool[] before)
        {
            for (int i = 0; i < tree.Count; i++)
            {
                GameObject go = tree[i];
                if (go.m_Destroyed) continue;
                if (before[i] && !Running(go)) StopCoroutines(go);
                foreach (Component c in go.m_Components.ToArray()) Activate(c);
            }
        }

        internal static void Build(Action build)
        {
            s_BuildDepth++;
            try { build(); }
            finally { s_BuildDepth--; }
            if (s_BuildDepth == 0) FlushAwake();
        }

        static void FlushAwake()
        {
            Component[] list = s_PendingAwake.ToArray();
            s_PendingAwake.Clear();
            foreach (Component c in list) c.m_AwakePending = false;
            foreach (Component c in list)
            {
                if (!c.m_Destroyed && !c.m_Awoken && Running(c.m_GameObject))
                {
                    c.m_Awoken = true;
                    Call(c, "Awake");
                }
            }
            foreach (Component c in list) if (!c.m_Destroyed) Sync(c);
        }

        internal static void MakePrefab(GameObject root)
        {
            root.m_PrefabRoot = true;
            foreach (GameObject go in Subtree(root))
            {
                StopCoroutines(go);
                foreach (Component c in go.m_Components)
                    if (c is Behaviour b) b.m_Live = false; // silently: prefabs get no messages
            }
        }

        // ---- messages ----

        static bool IsEngineBase(Type t)
        {
            return t == typeof(MonoBehaviour) || t == typeof(Behaviour) || t == typeof(Component) || t == typeof(Object) || t == typeof(object) || (object)t == null;
        }

        // Scripts: MonoBehaviours, and the project's own classes on other engine bases.
        static bool IsScript(Type t) { return typeof(MonoBehaviour).IsAssignableFrom(t) || t.Assembly != s_Stubs; }

        internal static MethodInfo FindMethod(Type type, string name, bool hasArg)
        {
            MethodInfo[] ms;
            if (!s_Methods.TryGetValue((type, name), out ms))
            {
                ms = null;
                if (IsScript(type))
                {
                    for (Type t = type; !IsEngineBase(t); t = t.BaseType)
                    {
                        List<MethodInfo> found = new List<MethodInfo>();
                        foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                            if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1) found.Add(m);
                        if (found.Count > 0) { ms = found.ToArray(); break; }
                    }
                }
                s_Methods[(type, name)] = ms;
            }
            if (ms == null) return null;
            foreach (MethodInfo m in ms) if (m.GetParameters().Length == (hasArg ? 1 : 0)) return m;
            return ms[0];
        }

        internal static bool Call(Component c, string name) { return Call(c, name, null, false); }

        internal static bool Call(Component c, string name, object arg, bool hasArg)
        {
            MethodInfo m = FindMethod(c.GetType(), name, hasArg);
            if (m == null) return false;
            object[] args;
            if (!ArgsFor(m, arg, hasArg, out args)) return true;
            IEnumerator routine = Invoke(m, c, args) as IEnumerator;
            if (routine != null && c is MonoBehaviour mb) StartCoroutine(mb, routine, name);
            return true;
        }

        static bool ArgsFor(MethodInfo m, object arg, bool hasArg, out object[] args)
        {
            ParameterInfo[] ps = m.GetParameters();
            args = null;
            if (ps.Length == 0) return true;
            Type pt = ps[0].ParameterType;
            object v;
            if (!hasArg || arg == null) v = pt.IsValueType ? Activator.CreateInstance(pt) : null;
            else if (pt.IsInstanceOfType(arg)) v = arg;
            else
            {
                try { v = pt.IsEnum ? Enum.ToObject(pt, arg) : Convert.ChangeType(arg, pt); }
                catch (Exception)
                {
                    Debug.LogError("Failed to call function " + m.Name + " of class " + m.DeclaringType.Name + ": a " + arg.GetType().Name + " does not fit its " + pt.Name + " parameter");
                    return false;
                }
            }
            args = new object[] { v };
            return true;
        }

        static object Invoke(MethodInfo m, object target, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        internal static void SendMessage(GameObject go, string name, object arg, bool hasArg, SendMessageOptions options)
        {
            if (!Running(go)) return;
            bool found = false;
            foreach (Component c in go.m_Components.ToArray())
                if (!c.m_Destroyed && Call(c, name, arg, hasArg)) found = true;
            if (!found && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + name + " has no receiver!");
        }

        // Once: the quit flag, then OnApplicationQuit to every active object, as Unity does before it quits.
        internal static void Quit()
        {
            if (s_Quit) return;
            s_Quit = true;
            foreach (GameObject go in s_Objects.ToArray())
                SendMessage(go, "OnApplicationQuit", null, false, SendMessageOptions.DontRequireReceiver);
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string method)
        {
            if (routine == null) return null;
            Coroutine co = new Coroutine { owner = mb, routine = routine, method = method, startFrame = Time.s_FrameCount };
            if (mb.m_Destroyed || !Running(mb.m_GameObject))
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + mb.name + "' is inactive!");
                co.done = true;
                return co;
            }
            co.stack.Push(routine);
            s_Coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour mb, string method, object arg, bool hasArg)
        {
            MethodInfo m = FindMethod(mb.GetType(), method, hasArg);
            object[] args;
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType) || !ArgsFor(m, arg, hasArg, out args))
            {
                Debug.LogError("Coroutine '" + method + "' couldn't be started!");
                return null;
            }
            return StartCoroutine(mb, (IEnumerator)Invoke(m, mb, args), method);
        }

        static void Step(Coroutine co)
        {
            co.waitFor = null;
            try
            {
                while (co.stack.Count > 0 && !co.done)
                {
                    IEnumerator top = co.stack.Peek();
                    if (!top.MoveNext()) { co.stack.Pop(); continue; }
                    object y = top.Current;
                    if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
                    co.waitFor = y;
                    return;
                }
                co.done = true;
            }
            catch
            {
                co.done = true;
                throw;
            }
        }

        internal static void StopCoroutines(MonoBehaviour mb, string method, IEnumerator routine)
        {
            foreach (Coroutine co in s_Coroutines)
                if (co.owner == (object)mb && ((method == null && routine == null) || (method != null && co.method == method) || (routine != null && co.routine == routine)))
                    co.done = true;
        }

        static void StopCoroutines(GameObject go)
        {
            foreach (Coroutine co in s_Coroutines)
                if (co.owner.m_GameObject == go) co.done = true;
        }

        static void CoroutinePass()
        {
            foreach (Coroutine co in s_Coroutines.ToArray())
            {
                if (co.done) continue;
                if (co.owner.m_Destroyed || !Running(co.owner.m_GameObject)) { co.done = true; continue; }
                if (co.startFrame == Time.s_FrameCount) continue;
                if (co.waitFor is Coroutine w && !w.done) continue;
                if (co.waitFor is AsyncOperation op && !op.isDone) continue;
                Step(co);
            }
            s_Coroutines.RemoveAll(c => c.done);
        }

        // ---- frames ----

        static void StartPass()
        {
            foreach (Component c in s_Components.ToArray())
            {
                Behaviour b = c as Behaviour;
                if ((object)b == null || b.m_Started || !b.m_Live || b.m_Destroyed) continue;
                b.m_Started = true;
                Call(b, "Start");
            }
        }

        static void UpdatePass(string name)
        {
            foreach (Component c in s_Components.ToArray())
            {
                Behaviour b = c as Behaviour;
                if ((object)b != null && b.m_Started && b.m_Live && !b.m_Destroyed) Call(b, name);
            }
        }

        internal static void Frame()
        {
            Time.s_FrameCount++;
            // Each frame advances game time by the same Host.FrameTime, scaled by the time scale,
            // so Time.deltaTime does not follow real time as it does in Unity.
            float dt = Host.FrameTime * Time.s_TimeScale;
            Time.s_Time += dt;
            Input.NextFrame();
            StartPass();
            float fdt = Time.s_FixedDeltaTime;
            if (dt > 0f && fdt > 0f)
            {
                s_FixedAcc += dt;
                while (s_FixedAcc + 1e-6 >= fdt)
                {
                    s_FixedAcc -= fdt;
                    Time.s_DeltaTime = fdt;
                    UpdatePass("FixedUpdate");
                    MoveBodies(fdt);
                    Triggers();
                }
            }
            Time.s_DeltaTime = dt;
            StartPass();
            UpdatePass("Update");
            CoroutinePass();
            UpdatePass("LateUpdate");
            foreach (Component c in s_Components.ToArray())
                if (c is AudioSource a && !a.m_Destroyed) a.Advance(dt);
            DestroyPass();
            if (s_PendingLoad != null)
            {
                string name = s_PendingLoad;
                AsyncOperation op = s_PendingOp;
                s_PendingLoad = null;
                s_PendingOp = null;
                LoadScene(name);
                op.isDone = true;
            }
        }

        static void MoveBodies(float fdt)
        {
            foreach (Component c in s_Components.ToArray())
            {
                Rigidbody rb = c as Rigidbody;
                if ((object)rb == null || rb.m_Destroyed || rb.isKinematic || rb.m_Sleeping || !Running(rb.m_GameObject)) continue;
                Transform t = rb.transform;
                // Bodies only drift by their velocity and angular velocity. No gravity, drag or
                // collision response is applied here, whereas Unity's physics resolves collisions
                // and pulls a non-kinematic Rigidbody that uses gravity.
                t.position += rb.m_Velocity * fdt;
                Vector3 w = rb.angularVelocity;
                if (w.sqrMagnitude > 0f) t.rotation = Quaternion.AngleAxis(w.magnitude * Mathf.Rad2Deg * fdt, w) * t.rotation;
            }
        }

        // Trigger enter/stay/exit for every overlapping pair with a trigger in it.
        static void Triggers()
        {
            s_Step++;
            List<Collider> cols = new List<Collider>();
            List<Bounds> bounds = new List<Bounds>();
            foreach (Component c in s_Components)
            {
                Collider col = c as Collider;
                if ((object)col != null && IsLiveCollider(col)) { cols.Add(col); bounds.Add(col.bounds); }
            }
            List<TriggerPair> entered = new List<TriggerPair>(), stayed = new List<TriggerPair>(), exited = new List<TriggerPair>();
            for (int i = 0; i < cols.Count; i++)
            {
                for (int j = i + 1; j < cols.Count; j++)
                {
                    Collider a = cols[i], b = cols[j];
                    // No Rigidbody is required here: any two colliders with a trigger between them
                    // raise trigger messages. Unity sends them only when at least one of the pair
                    // has a Rigidbody.
                    if (!a.isTrigger && !b.isTrigger) continue;
                    if (a.m_GameObject == b.m_GameObject || !Overlap(bounds[i], bounds[j])) continue;
                    if (Physics.GetIgnoreLayerCollision(a.m_GameObject.layer, b.m_GameObject.layer)) continue;
                    int ia = a.m_InstanceID, ib = b.m_InstanceID;
                    long key = ia < ib ? ((long)ia << 32) | (uint)ib : ((long)ib << 32) | (uint)ia;
                    TriggerPair p;
                    if (s_Pairs.TryGetValue(key, out p)) stayed.Add(p);
                    else { p = new TriggerPair { a = a, b = b }; s_Pairs[key] = p; entered.Add(p); }
                    p.step = s_Step;
                }
            }
            foreach (KeyValuePair<long, TriggerPair> kv in new List<KeyValuePair<long, TriggerPair>>(s_Pairs))
            {
                if (kv.Value.step != s_Step)
                {
                    s_Pairs.Remove(kv.Key);
                    // A collider disabled, deactivated or destroyed inside a trigger gets no
                    // OnTriggerExit, as in Unity; the pair is forgotten, so it enters again later.
                    if (IsLiveCollider(kv.Value.a) && IsLiveCollider(kv.Value.b)) exited.Add(kv.Value);
                }
            }
            foreach (TriggerPair p in exited) SendPair("OnTriggerExit", p);
            foreach (TriggerPair p in entered) SendPair("OnTriggerEnter", p);
            foreach (TriggerPair p in stayed) SendPair("OnTriggerStay", p);
        }

        static void SendPair(string message, TriggerPair p)
        {
            // Each message goes only to the collider's own object. Unity also sends it to the
            // object holding the collider's Rigidbody when that Rigidbody sits on a parent.
            SendMessage(p.a.m_GameObject, message, p.b, true, SendMessageOptions.DontRequireReceiver);
            SendMessage(p.b.m_GameObject, message, p.a, true, SendMessageOptions.DontRequireReceiver);
        }

        internal static bool IsLiveCollider(Collider c) { return !c.m_Destroyed && c.enabled && Running(c.m_GameObject); }

        // Strict overlap: colliders that only touch (cells side by side) do not trigger.
        static bool Overlap(Bounds a, Bounds b)
        {
            // Only axis-aligned bounds are compared, so a sphere or a rotated box counts as
            // overlapping wherever its enclosing box does; Unity tests the colliders' real shapes.
            Vector3 a0 = a.min, a1 = a.max, b0 = b.min, b1 = b.max;
            return a0.x < b1.x && a1.x > b0.x && a0.y < b1.y && a1.y > b0.y && a0.z < b1.z && a1.z > b0.z;
        }

        // ---- destruction ----

        internal static void Destroy(Object obj, float t)
        {
            if (ReferenceEquals(obj, null) || obj.m_Destroyed) return;
            s_PendingDestroy.Add(new PendingDestroy { obj = obj, due = Time.s_Time + t });
        }

        static void DestroyPass()
        {
            if (s_PendingDestroy.Count > 0)
            {
                List<PendingDestroy> all = s_PendingDestroy;
                s_PendingDestroy = new List<PendingDestroy>();
                List<Object> due = new List<Object>();
                foreach (PendingDestroy p in all)
                {
                    if (p.due <= Time.s_Time + 1e-6) due.Add(p.obj);
                    else s_PendingDestroy.Add(p);
                }
                foreach (Object o in due) DestroyNow(o);
            }
            Compact();
        }

        static void Compact()
        {
            if (!s_NeedCompact) return;
            s_NeedCompact = false;
            s_Objects.RemoveAll(g => g.m_Destroyed);
            s_Components.RemoveAll(c => c.m_Destroyed);
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.m_Destroyed) return;
            s_NeedCompact = true;
            if (obj is GameObject go) DestroyTree(go);
            else if (obj is Transform) Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            else if (obj is Component c)
            {
                Disable(c);
                if (c is MonoBehaviour) StopCoroutines((MonoBehaviour)c, null, null);
                if (c.m_Awoken) Call(c, "OnDestroy");
                c.m_Destroyed = true;
                c.m_GameObject.m_Components.Remove(c);
            }
            else obj.m_Destroyed = true;
        }

        static void Disable(Component c)
        {
            Behaviour b = c as Behaviour;
            if ((object)b == null || !b.m_Live) return;
            b.m_Live = false;
            b.EngineDisabled();
            Call(b, "OnDisable");
        }

        static void DestroyTree(GameObject root)
        {
            List<GameObject> tree = Subtree(root);
            foreach (GameObject go in tree)
            {
                StopCoroutines(go);
                foreach (Component c in go.m_Components.ToArray()) Disable(c);
            }
            foreach (GameObject go in tree)
                foreach (Component c in go.m_Components.ToArray())
                    if (c.m_Awoken && !c.m_Destroyed) Call(c, "OnDestroy");
            foreach (GameObject go in tree)
            {
                foreach (Component c in go.m_Components) c.m_Destroyed = true;
                go.m_Destroyed = true;
            }
            Transform t = root.m_Transform;
            if ((object)t.m_Parent != null) { t.m_Parent.m_Children.Remove(t); t.m_Parent = null; }
        }

        internal static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if ((object)go == null && target is Component c) go = c.m_GameObject;
            if ((object)go != null) go.m_Transform.root.m_GameObject.m_DontDestroyOnLoad = true;
        }

        // ---- finding ----

        internal static Object FindObjectOfType(Type type)
        {
            foreach (GameObject go in s_Objects)
            {
                if (!Running(go)) continue;
                if (type.IsInstanceOfType(go)) return go;
                foreach (Component c in go.m_Components)
                    if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
            }
            return null;
        }

        internal static Object[] FindObjectsOfType(Type type)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject go in s_Objects)
            {
                if (!Running(go)) continue;
                if (type.IsInstanceOfType(go)) found.Add(go);
                foreach (Component c in go.m_Components)
                    if (!c.m_Destroyed && type.IsInstanceOfType(c)) found.Add(c);
            }
            Object[] r = typeof(Object).IsAssignableFrom(type) ? (Object[])Array.CreateInstance(type, found.Count) : new Object[found.Count];
            found.CopyTo(r);
            return r;
        }

        // ---- cloning ----

        internal static Object Instantiate(Object original, bool place, Vector3 position, Quaternion rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject;
            if ((object)src == null && original is Component comp) src = comp.m_GameObject;
            if ((object)src == null) return original.CloneAsset();
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            s_BuildDepth++;
            GameObject root;
            try
            {
                List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
                root = CloneNode(src, null, map, pairs);
                root.name = src.name + "(Clone)";
                foreach (KeyValuePair<Component, Component> p in pairs) CopyFields(p.Key, p.Value, map);
                if (place)
                {
                    root.m_Transform.m_LocalPosition = position;
                    root.m_Transform.m_LocalRotation = rotation;
                }
            }
            finally { s_BuildDepth--; }
            if (s_BuildDepth == 0) FlushAwake();
            return (Object)map[original];
        }

        static GameObject CloneNode(GameObject s, GameObject parent, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject g = new GameObject(s.name);
            g.m_ActiveSelf = s.m_ActiveSelf;
            g.layer = s.layer;
            g.tag = s.tag;
            Transform st = s.m_Transform, gt = g.m_Transform;
            gt.m_LocalPosition = st.m_LocalPosition;
            gt.m_LocalRotation = st.m_LocalRotation;
            gt.m_LocalScale = st.m_LocalScale;
            if ((object)parent != null) { gt.m_Parent = parent.m_Transform; parent.m_Transform.m_Children.Add(gt); }
            map[s] = g;
            map[st] = gt;
            foreach (Component sc in s.m_Components.ToArray())
            {
                if (sc is Transform || sc.m_Destroyed) continue;
                Component gc = (Component)Activator.CreateInstance(sc.GetType(), true);
                if (sc is Behaviour sb) ((Behaviour)gc).m_Enabled = sb.m_Enabled;
                Attach(g, gc);
                map[sc] = gc;
                pairs.Add(new KeyValuePair<Component, Component>(sc, gc));
            }
            foreach (Transform child in st.m_Children.ToArray()) CloneNode(child.m_GameObject, g, map, pairs);
            return g;
        }

        // Engine and plug-in stand-ins: every field but [NonSerialized] ones; scripts: public fields.
        static FieldInfo[] FieldsOf(Type t)
        {
            FieldInfo[] r;
            if (s_Fields.TryGetValue(t, out r)) return r;
            List<FieldInfo> list = new List<FieldInfo>();
            for (Type cur = t; !IsEngineBase(cur) && cur != typeof(Transform); cur = cur.BaseType)
            {
                bool stub = cur.Assembly == s_Stubs;
                foreach (FieldInfo f in cur.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly && (stub || f.IsPublic)) list.Add(f);
            }
            return s_Fields[t] = list.ToArray();
        }

        static void CopyFields(Component src, Component dst, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in FieldsOf(src.GetType())) f.SetValue(dst, Remap(f.GetValue(src), map));
        }

        // References into the cloned hierarchy point at the clones; arrays and lists are copied.
        static object Remap(object v, Dictionary<object, object> map)
        {
            if (v == null) return null;
            if (v is Object)
            {
                object m;
                return map.TryGetValue(v, out m) ? m : v;
            }
            if (v is Array a)
            {
                Array copy = (Array)a.Clone();
                if (a.Rank == 1 && !a.GetType().GetElementType().IsValueType)
                    for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            Type t = v.GetType();
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(t);
                foreach (object e in (IList)v) list.Add(Remap(e, map));
                return list;
            }
            // Any other reference object, such as an instance of a [Serializable] class held by a
            // script, is shared between the original and the clone; Unity's serializer gives the
            // clone its own copy.
            return v;
        }

        // ---- scenes ----

        internal static AsyncOperation RequestLoad(string name)
        {
            s_PendingLoad = name;
            s_PendingOp = new AsyncOperation();
            return s_PendingOp;
        }

        internal static void LoadScene(string name)
        {
            int index = s_Scenes.FindIndex(kv => kv.Key == name);
            if (index < 0)
            {
                Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            foreach (GameObject go in s_Objects.ToArray())
            {
                if (go.m_Destroyed || go.IsPrefab || (object)go.m_Transform.m_Parent != null || go.m_DontDestroyOnLoad) continue;
                DestroyNow(go);
            }
            Compact();
            s_SceneName = name;
            Build(s_Scenes[index].Value);
            foreach (GameObject go in s_Objects.ToArray())
                SendMessage(go, "OnLevelWasLoaded", index, true, SendMessageOptions.DontRequireReceiver);
        }
    }
}
