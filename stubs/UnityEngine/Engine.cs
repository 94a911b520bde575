// Stand-in for the Unity engine (not rebuilt): the player loop on a simulated clock. Awake, OnEnable, Start,
// FixedUpdate (every 0.02 s of game time, with the 2D physics step), Update, Invoke, coroutines, LateUpdate,
// then the Destroy calls that fell due. The start drives it with Step/Run.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 0.02f;
        internal static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<(MonoBehaviour mb, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();
        static readonly List<(Object obj, float due)> destroys = new List<(Object, float)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static float fixedAccumulator;
        /// <summary>While true (the start building a scene), Awake waits for EndLoad.</summary>
        public static bool loading;
        internal static Action pendingSceneLoad;

        public class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator root;
            public bool stopped, done;
            public float resumeAt = float.MinValue;
            public int resumeFrame;
        }
        static readonly List<Routine> routines = new List<Routine>();

        /// <summary>Whether the behaviour's Start has run (a tile spawned this frame is not drawn yet, so it can't be tapped).</summary>
        public static bool Started(MonoBehaviour mb) { return mb.started; }
        public static IEnumerable<GameObject> Roots() { return roots.Where(g => !g.isAsset && !g.m_destroyed).ToList(); }
        public static IEnumerable<GameObject> AllObjects()
        {
            List<GameObject> list = new List<GameObject>(roots.Count * 8);
            foreach (GameObject r in roots.ToArray()) if (!r.isAsset && !r.m_destroyed) AddTree(r, list, false);
            return list;
        }
        static void AddTree(GameObject g, List<GameObject> list, bool activeOnly)
        {
            if (g.m_destroyed || (activeOnly && !g.activeSelf)) return;
            list.Add(g);
            List<Transform> ch = g.transform.children;
            for (int i = 0; i < ch.Count; i++) AddTree(ch[i].gameObject, list, activeOnly);
        }
        /// <summary>The enabled behaviours and colliders on active objects, in tree order, taken once a frame.</summary>
        static readonly List<MonoBehaviour> frameStarts = new List<MonoBehaviour>(), frameFixed = new List<MonoBehaviour>(),
            frameUpdates = new List<MonoBehaviour>(), frameLate = new List<MonoBehaviour>();
        internal static readonly List<Collider2D> frameColliders = new List<Collider2D>();
        static void TakeFrame()
        {
            frameStarts.Clear(); frameFixed.Clear(); frameUpdates.Clear(); frameLate.Clear();
            frameColliders.Clear();
            foreach (GameObject r in roots.ToArray()) if (!r.isAsset) Visit(r);
        }
        static void Visit(GameObject g)
        {
            if (g.m_destroyed || !g.activeSelf) return;
            foreach (Component c in g.components)
            {
                if (c is MonoBehaviour mb)
                {
                    if (!mb.enabled || mb.m_destroyed) continue;
                    var l = Loop(mb.GetType());
                    if (!mb.started) frameStarts.Add(mb);
                    if (l.fixedUpdate != null) frameFixed.Add(mb);
                    if (l.update != null) frameUpdates.Add(mb);
                    if (l.lateUpdate != null) frameLate.Add(mb);
                }
                else if (c is Collider2D col && col.enabled && !col.m_destroyed) frameColliders.Add(col);
            }
            List<Transform> ch = g.transform.children;
            for (int i = 0; i < ch.Count; i++) Visit(ch[i].gameObject);
        }

        internal static MethodInfo FindMethod(Type t, string name)
        {
            if (methods.TryGetValue((t, name), out MethodInfo m)) return m;
            for (Type k = t; k != null && m == null; k = k.BaseType)
                m = k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == 0);
            methods[(t, name)] = m;
            return m;
        }
        static readonly Dictionary<Type, (MethodInfo start, MethodInfo fixedUpdate, MethodInfo update, MethodInfo lateUpdate)> loopMethods
            = new Dictionary<Type, (MethodInfo, MethodInfo, MethodInfo, MethodInfo)>();
        static (MethodInfo start, MethodInfo fixedUpdate, MethodInfo update, MethodInfo lateUpdate) Loop(Type t)
        {
            if (!loopMethods.TryGetValue(t, out var l))
                loopMethods[t] = l = (FindMethod(t, "Start"), FindMethod(t, "FixedUpdate"), FindMethod(t, "Update"), FindMethod(t, "LateUpdate"));
            return l;
        }
        static void CallLoop(MonoBehaviour mb, MethodInfo m)
        {
            if (m == null || mb.m_destroyed) return;
            try { m.Invoke(mb, null); }
            catch (TargetInvocationException e) { Report(e.InnerException); }
        }
        internal static void Call(MonoBehaviour mb, string name)
        {
            MethodInfo m = FindMethod(mb.GetType(), name);
            if (m == null) return;
            Guard(() => m.Invoke(mb, null));
        }
        /// <summary>Calls a handler as Unity does: an exception is logged and play goes on.</summary>
        public static object Guard(Func<object> f)
        {
            try { return f(); }
            catch (Exception e)
            {
                Report(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e);
                return null;
            }
        }
        /// <summary>An exception thrown by the game's callbacks is logged, and play goes on as in Unity.</summary>
        static void Report(Exception e)
        {
            // Exceptions are written to standard error rather than to Unity's console log.
            Console.Error.WriteLine("Exception: " + e);
        }

        static void Wake(MonoBehaviour mb)
        {
            if (mb.m_destroyed) return;
            if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
            if (mb.enabled && mb.gameObject.activeInHierarchy && !mb.m_destroyed) Call(mb, "OnEnable");
        }
        internal static void ComponentAdded(Component c)
        {
            if (c is MonoBehaviour mb && !loading && c.gameObject.activeInHierarchy) Wake(mb);
        }
        internal static void ActivationChanged(GameObject go, bool active)
        {
            if (loading) return;
            List<GameObject> tree = new List<GameObject> { go };
            foreach (Transform ch in go.transform.children.ToList()) AddTree(ch.gameObject, tree, true);
            foreach (GameObject g in tree)
                foreach (Component c in g.components.ToList())
                    if (c is MonoBehaviour mb)
                    {
                        if (active) Wake(mb);
                        else
                        {
                            if (mb.enabled && mb.awoken) Call(mb, "OnDisable");
                            foreach (Routine r in mb.routines) r.stopped = true;
                        }
                    }
        }
        /// <summary>Ends a scene build: Awake and OnEnable for every active component, in tree order.</summary>
        public static void EndLoad()
        {
            loading = false;
            foreach (GameObject r in Roots()) WakeTree(r);
        }
        /// <summary>Awake and OnEnable for the behaviours of an active tree, in tree order.</summary>
        static void WakeTree(GameObject root)
        {
            List<GameObject> tree = new List<GameObject>();
            AddTree(root, tree, true);
            foreach (GameObject g in tree)
                foreach (Component c in g.components.ToList())
                    if (c is MonoBehaviour mb && g.activeInHierarchy) Wake(mb);
        }

        internal static void AddInvoke(MonoBehaviour mb, string method, float t) { invokes.Add((mb, method, Time.time + t)); }
        internal static bool IsInvoking(MonoBehaviour mb, string method) { return invokes.Exists(i => i.mb == mb && i.method == method); }
        internal static void CancelInvokes(MonoBehaviour mb, string method)
        {
            invokes.RemoveAll(i => i.mb == mb && (method == null || i.method == method));
        }

        internal static Coroutine StartRoutine(MonoBehaviour mb, IEnumerator e)
        {
            if (e == null) return null;
            if (!mb.gameObject.activeInHierarchy)
            {
                Console.Error.WriteLine("Coroutine couldn't be started because the game object '" + mb.name + "' is inactive!");
                return null;
            }
            Routine r = new Routine { owner = mb, root = e };
            mb.routines.Add(r);
            routines.Add(r);
            Advance(r);
            return new Coroutine { routine = r };
        }
        static void Advance(Routine r)
        {
            object moved = Guard(() => r.root.MoveNext());
            if (!(moved is bool more)) { r.stopped = true; return; }
            if (!more) { r.done = true; return; }
            // Only WaitForSeconds delays a routine here: any other yielded value, a nested
            // Coroutine included, resumes it on the next frame, whereas Unity waits for a yielded
            // coroutine to finish.
            if (r.root.Current is WaitForSeconds w) r.resumeAt = Time.time + w.seconds;
            r.resumeFrame = Time.frameCount + 1;
        }
        static void RunRoutines()
        {
            foreach (Routine r in routines.ToList())
            {
                if (r.stopped || r.done || r.owner.m_destroyed) continue;
                if (Time.frameCount < r.resumeFrame || Time.time < r.resumeAt) continue;
                r.resumeAt = float.MinValue;
                Advance(r);
            }
            routines.RemoveAll(r => r.stopped || r.done || r.owner.m_destroyed);
            foreach (MonoBehaviour mb in routines.Select(r => r.owner).Distinct().ToList()) mb.routines.RemoveAll(r => r.stopped || r.done);
        }

        internal static void ScheduleDestroy(Object obj, float t)
        {
            if (obj.m_destroyPending && t > 0f) return;
            obj.m_destroyPending = true;
            destroys.Add((obj, Time.time + t));
        }
        internal static void DestroyNow(Object obj)
        {
            if (obj.m_destroyed) return;
            if (obj is GameObject go)
            {
                List<GameObject> tree = new List<GameObject>();
                AddTree(go, tree, false);
                bool active = go.activeInHierarchy;
                foreach (GameObject g in tree)
                    foreach (Component c in g.components.ToList()) DestroyComponent(c, active && g.activeInHierarchy);
                foreach (GameObject g in tree) g.m_destroyed = true;
                if (go.transform.m_parent != null) go.transform.m_parent.children.Remove(go.transform);
                roots.Remove(go);
            }
            else if (obj is Component c && !(c is Transform))
            {
                DestroyComponent(c, c.gameObject.activeInHierarchy);
                c.gameObject.components.Remove(c);
            }
            else obj.m_destroyed = true;
        }
        static void DestroyComponent(Component c, bool active)
        {
            if (c is MonoBehaviour mb && mb.awoken)
            {
                if (active && mb.enabled) Call(mb, "OnDisable");
                Call(mb, "OnDestroy");
                foreach (Routine r in mb.routines) r.stopped = true;
                CancelInvokes(mb, null);
            }
            c.m_destroyed = true;
        }

        /// <summary>One frame of the player loop, FrameTime of real time long.</summary>
        public static void Step()
        {
            Time.unscaledDeltaTime = FrameTime;
            // Both real-time clocks advance by a fixed FrameTime per Step rather than by
            // wall-clock time as in Unity, so realtimeSinceStartup moves only while the loop is
            // being stepped.
            Time.realtimeSinceStartup += FrameTime;
            float dt = FrameTime * Time.timeScale;
            TakeFrame();

            foreach (MonoBehaviour mb in frameStarts.ToArray())
                if (!mb.started && !mb.m_destroyed) { mb.started = true; if (Loop(mb.GetType()).start != null) Call(mb, "Start"); }

            fixedAccumulator += dt;
            // Catch-up has no cap: with a large timeScale, every fixed step owed runs in this
            // frame, whereas Unity limits a frame's fixed steps through Time.maximumDeltaTime.
            while (fixedAccumulator >= Time.fixedDeltaTime - 1e-6f)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                foreach (MonoBehaviour mb in frameFixed.ToArray()) if (mb.started && mb.enabled && mb.gameObject.activeInHierarchy) CallLoop(mb, Loop(mb.GetType()).fixedUpdate);
                Physics2D.Simulate(Time.fixedDeltaTime);
            }

            Time.time += dt;
            Time.deltaTime = dt;
            foreach (MonoBehaviour mb in frameUpdates.ToArray()) if (mb.started && mb.enabled && mb.gameObject.activeInHierarchy) CallLoop(mb, Loop(mb.GetType()).update);

            foreach (var inv in invokes.Where(i => i.due <= Time.time).OrderBy(i => i.due).ToList())
            {
                if (!invokes.Remove(inv) || inv.mb.m_destroyed) continue;
                MethodInfo m = FindMethod(inv.mb.GetType(), inv.method);
                if (m != null) Guard(() => m.Invoke(inv.mb, null));
            }

            RunRoutines();
            foreach (MonoBehaviour mb in frameLate.ToArray()) if (mb.started && mb.enabled && mb.gameObject.activeInHierarchy) CallLoop(mb, Loop(mb.GetType()).lateUpdate);

            foreach (var d in destroys.Where(d => d.due <= Time.time).ToList())
            {
                destroys.Remove(d);
                DestroyNow(d.obj);
            }
            Time.frameCount++;

            if (pendingSceneLoad != null)
            {
                Action load = pendingSceneLoad;
                pendingSceneLoad = null;
                foreach (GameObject r in Roots().ToList()) DestroyNow(r);
                loading = true;
                load();
                EndLoad();
            }
        }
        /// <summary>Lets the given seconds of real (unscaled) time pass, frame by frame.</summary>
        public static void Run(float seconds)
        {
            int frames = Mathf.Max(1, Mathf.RoundToInt(seconds / FrameTime));
            for (int i = 0; i < frames; i++) Step();
        }

        internal static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation)
        {
            GameObject source = original is Component oc ? oc.gameObject : (GameObject)original;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            bool wasLoading = loading;
            loading = true;
            GameObject copy = CopyTree(source, map);
            foreach (Object o in map.Values.ToList()) if (o is Component c && !(c is Transform)) Remap(c, map);
            copy.name = source.name + "(Clone)";
            copy.isAsset = false;
            if (parent != null) copy.transform.SetParent(parent, position.HasValue);
            if (position.HasValue) copy.transform.position = position.Value;
            if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            loading = wasLoading;
            if (!loading && copy.activeInHierarchy) WakeTree(copy);
            return original is Component ? map[original] : copy;
        }
        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            GameObject g = new GameObject(src.name) { tag = src.tag, isAsset = src.isAsset };
            if (!src.activeSelf) g.SetActive(false);
            map[src] = g;
            Transform st = src.transform, t = g.transform;
            t.localPosition = st.localPosition; t.localRotation = st.localRotation; t.localScale = st.localScale;
            map[st] = t;
            foreach (Component c in src.components)
            {
                if (c is Transform || c.m_destroyed) continue;
                Component k = (Component)c.CloneFields();
                k.m_gameObject = g;
                g.components.Add(k);
                map[c] = k;
            }
            foreach (Transform ch in st.children)
            {
                if (ch.gameObject.m_destroyed) continue;
                GameObject cg = CopyTree(ch.gameObject, map);
                cg.transform.SetParent(t, false);
            }
            return g;
        }
        static void Remap(Component c, Dictionary<Object, Object> map)
        {
            for (Type k = c.GetType(); k != typeof(Component) && k != null; k = k.BaseType)
                foreach (FieldInfo f in k.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(c);
                    if (v is Object o) { if (map.TryGetValue(o, out Object n)) f.SetValue(c, n); }
                    else if (v is Array a && !(v is string))
                    {
                        Array na = (Array)a.Clone();
                        for (int i = 0; i < na.Length; i++)
                            if (na.GetValue(i) is Object e && map.TryGetValue(e, out Object ne)) na.SetValue(ne, i);
                        f.SetValue(c, na);
                    }
                    else if (v is IList list && v.GetType().IsGenericType && !f.IsInitOnly)
                    {
                        IList nl = (IList)Activator.CreateInstance(v.GetType());
                        foreach (object e in list) nl.Add(e is Object eo && map.TryGetValue(eo, out Object ne) ? ne : e);
                        f.SetValue(c, nl);
                    }
                }
        }
    }

    public partial class Object
    {
        public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }
        internal Object CloneFields()
        {
            // MemberwiseClone copies every field, private and non-serialized ones included,
            // whereas Unity's Instantiate copies only serialized fields and leaves the others at
            // the values the new object is constructed with.
            Object o = (Object)MemberwiseClone();
            o.m_destroyPending = false;
            if (o is MonoBehaviour mb) mb.ResetForClone();
            return o;
        }
    }
    public partial class MonoBehaviour
    {
        internal void ResetForClone()
        {
            awoken = started = false;
            routines = new List<Engine.Routine>();
        }
    }

    public sealed class Coroutine : YieldInstruction { internal Engine.Routine routine; }
    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction { public float seconds; public WaitForSeconds(float s) { seconds = s; } }

    public static class Time
    {
        /// <summary>
        /// These are plain writable fields that the stub's loop sets itself, unlike Unity's
        /// read-only Time properties.
        /// </summary>
        public static float time, deltaTime, unscaledDeltaTime, realtimeSinceStartup;
        public static float fixedDeltaTime = 0.02f;
        public static float timeScale = 1f;
        public static int frameCount;
    }
}
