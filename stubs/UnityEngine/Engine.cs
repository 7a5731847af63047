// Stand-in for the Unity engine (the player loop: life cycle, coroutines, invokes, destroy, cloning);
// not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;
using System.Threading.Tasks;

namespace UnityEngine
{
    public partial class Component
    {
        internal bool m_awoken, m_enableCalled, m_started;
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction { internal readonly float m_Seconds; public WaitForSeconds(float seconds) { m_Seconds = seconds; } }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }
    public sealed class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float m_end;
        public WaitForSecondsRealtime(float time) { m_end = Time.realtimeSinceStartup + time; }
        public override bool keepWaiting { get { return Time.realtimeSinceStartup < m_end; } }
    }
    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> m_predicate;
        public WaitUntil(Func<bool> predicate) { m_predicate = predicate; }
        public override bool keepWaiting { get { return !m_predicate(); } }
    }
    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> m_predicate;
        public WaitWhile(Func<bool> predicate) { m_predicate = predicate; }
        public override bool keepWaiting { get { return m_predicate(); } }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour Owner;
        internal IEnumerator Routine;
        internal string MethodName;
        internal readonly Stack<IEnumerator> Stack = new Stack<IEnumerator>();
        internal object Waiting;
        internal float WaitUntil;
        internal bool Done;
        internal int Started;
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
        public int priority { get; set; }
        public event Action<AsyncOperation> completed;
        internal void Complete() { progress = 1f; isDone = true; completed?.Invoke(this); }
    }

    /// <summary>The engine's own state and frame loop.</summary>
    public static class Engine
    {
        public const float FrameStep = 0.02f;
        static readonly List<GameObject> s_objects = new List<GameObject>();
        static readonly List<Behaviour> s_behaviours = new List<Behaviour>();
        static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour owner, string method, float time)> s_invokes = new List<(MonoBehaviour, string, float)>();
        static readonly List<(Object obj, float time)> s_destroys = new List<(Object, float)>();
        static readonly List<Task> s_requests = new List<Task>();
        static readonly Dictionary<(Type, string), MethodInfo> s_methods = new Dictionary<(Type, string), MethodInfo>();
        static int s_buildDepth;
        static List<GameObject> s_built = new List<GameObject>();

        internal static bool BuildingPrefab;
        internal static Scene SceneForNewObjects;
        internal static readonly Scene DontDestroyScene = new Scene("DontDestroyOnLoad", -1);
        public static event Action FrameStarted;

        internal static void Register(GameObject go) { s_objects.Add(go); if (s_buildDepth > 0) s_built.Add(go); }
        internal static IEnumerable<GameObject> LiveObjects() { return s_objects.Where(g => !g.m_destroyed).ToList(); }

        /// <summary>Waits for a web request before the next frame starts, as DESIGN.md's fixed-step time asks.</summary>
        public static void TrackRequest(Task task) { lock (s_requests) s_requests.Add(task); }

        // ---- building views: life cycle waits until the whole scene or prefab stands ----
        /// <summary>Runs a view's builder; Awake, OnEnable and the serialized-field placeholders come after it.</summary>
        public static GameObject Build(Func<GameObject> build, bool prefab, bool placeholders = true)
        {
            var outer = s_built;
            bool wasPrefab = BuildingPrefab;
            s_built = new List<GameObject>();
            s_buildDepth++;
            BuildingPrefab = prefab;
            GameObject root;
            try { root = build(); }
            finally { s_buildDepth--; BuildingPrefab = wasPrefab; }
            var mine = s_built;
            s_built = outer;
            if (placeholders)
                foreach (var go in mine.ToList())
                    foreach (var c in go.m_components.ToList()) FillPlaceholders(c);
            if (s_buildDepth > 0) s_built.AddRange(mine);
            else if (!prefab)
                foreach (var go in mine.Where(g => g.transform.parent == null || !mine.Contains(g.transform.parent.gameObject)).ToList()) Sync(go);
            return root;
        }

        static bool IsEngineType(Type t) { var n = t.Assembly.GetName().Name; return n == "UnityEngine" || n == "Plugins"; }

        /// <summary>
        /// Each empty serialized field whose type is a concrete engine Object gets something new,
        /// named after the field. For a GameObject or Component type, that is a child GameObject,
        /// with the component added; otherwise it is an asset built with its parameterless
        /// constructor. In Unity, an unassigned reference field stays a null or missing reference,
        /// and nothing is created for it.
        /// </summary>
        static void FillPlaceholders(Component c)
        {
            foreach (var f in SerializedFields(c.GetType()))
            {
                var ft = f.FieldType;
                if (!typeof(Object).IsAssignableFrom(ft) || !IsEngineType(ft) || ft.IsAbstract || f.GetValue(c) is Object o && !ReferenceEquals(o, null)) continue;
                if (typeof(Component).IsAssignableFrom(ft) || ft == typeof(GameObject))
                {
                    var child = new GameObject(f.Name);
                    child.transform.SetParent(c.transform, false);
                    if (ft == typeof(GameObject)) f.SetValue(c, child);
                    else
                    {
                        f.SetValue(c, child.AddComponent(ft));
                        foreach (var cc in child.m_components.ToList()) FillPlaceholders(cc);
                    }
                }
                else if (ft.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                {
                    var asset = (Object)Activator.CreateInstance(ft, true);
                    asset.name = f.Name;
                    f.SetValue(c, asset);
                }
            }
        }

        static readonly Dictionary<Type, FieldInfo[]> s_fields = new Dictionary<Type, FieldInfo[]>();
        /// <summary>Public and [SerializeField] fields, as Unity's inspector has them.</summary>
        internal static FieldInfo[] SerializedFields(Type type)
        {
            if (s_fields.TryGetValue(type, out var fs)) return fs;
            var list = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsNotSerialized && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !typeof(Delegate).IsAssignableFrom(f.FieldType))
                        list.Add(f);
            return s_fields[type] = list.ToArray();
        }

        // ---- life cycle ----
        internal static void ComponentAdded(Component c)
        {
            if (c is Behaviour b) s_behaviours.Add(b);
            if (s_buildDepth == 0 || !s_built.Contains(c.gameObject)) Sync(c.gameObject, false);
        }
        internal static void ActiveChanged(GameObject go, bool before)
        {
            if (s_buildDepth > 0 && s_built.Contains(go)) return;
            if (before != go.activeInHierarchy) Sync(go);
        }
        internal static void EnabledChanged(Behaviour b) { if (s_buildDepth == 0 || !s_built.Contains(b.gameObject)) SyncComponent(b); }

        static void Sync(GameObject go, bool children = true)
        {
            if (go.m_destroyed) return;
            foreach (var c in go.m_components.ToList()) SyncComponent(c);
            if (children) foreach (Transform t in go.transform) Sync(t.gameObject);
        }

        static void SyncComponent(Component c)
        {
            if (c.m_destroyed || c.gameObject.m_destroyed) return;
            bool active = c.gameObject.activeInHierarchy;
            if (active && !c.m_awoken)
            {
                c.m_awoken = true;
                Call(c, "Awake");
                if (c.m_destroyed || c.gameObject.m_destroyed) return;
                active = c.gameObject.activeInHierarchy;
            }
            if (!(c is Behaviour b)) return;
            bool on = active && b.enabled;
            if (on && !b.m_enableCalled) { b.m_enableCalled = true; Call(b, "OnEnable"); }
            else if (!on && b.m_enableCalled) { b.m_enableCalled = false; Call(b, "OnDisable"); }
            if (!active && b is MonoBehaviour mb) StopCoroutines(mb, co => true);
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            lock (s_methods)
            {
                if (s_methods.TryGetValue((type, name), out var m)) return m;
                for (var t = type; t != null && m == null; t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
                return s_methods[(type, name)] = m;
            }
        }

        internal static object Call(Component c, string method, params object[] args)
        {
            var m = FindMethod(c.GetType(), method);
            if (m == null) return null;
            try
            {
                var result = m.Invoke(c, m.GetParameters().Length == 0 ? null : args.Length > 0 ? args : new object[] { null });
                if (result is IEnumerator e && c is MonoBehaviour mb) mb.StartCoroutine(e);
                return result;
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName = null)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.gameObject.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { Owner = owner, Routine = routine, MethodName = methodName, Started = Time.frameCount };
            co.Stack.Push(routine);
            s_coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (var co in s_coroutines.Where(c => c.Owner == (object)owner && !c.Done && which(c)).ToList()) co.Done = true;
        }

        static void Advance(Coroutine co)
        {
            while (!co.Done)
            {
                var top = co.Stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); co.Done = true; return; }
                if (co.Done) return;
                if (!moved)
                {
                    co.Stack.Pop();
                    if (co.Stack.Count == 0) co.Done = true;
                    continue;
                }
                var y = top.Current;
                if (y is IEnumerator nested) { co.Stack.Push(nested); continue; }
                co.Waiting = y;
                if (y is WaitForSeconds w) co.WaitUntil = Time.time + w.m_Seconds;
                return;
            }
        }

        static bool Ready(Coroutine co, bool endOfFrame)
        {
            var w = co.Waiting;
            if (w is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame) return false;
            if (w is WaitForSeconds) return Time.time >= co.WaitUntil;
            if (w is Coroutine c) return c.Done;
            if (w is AsyncOperation op) return op.isDone;
            // WaitForFixedUpdate, null and any other unrecognized yield value resume at the next
            // frame's normal coroutine step here. Unity instead resumes WaitForFixedUpdate after
            // its physics step.
            return true;
        }

        static void StepCoroutines(bool endOfFrame)
        {
            foreach (var co in s_coroutines.ToList())
            {
                if (co.Done || co.Owner.m_destroyed) { co.Done = true; continue; }
                if (co.Started == Time.frameCount && !endOfFrame) continue;
                if (Ready(co, endOfFrame)) Advance(co);
            }
            s_coroutines.RemoveAll(c => c.Done);
        }

        // ---- invoke ----
        internal static void AddInvoke(MonoBehaviour owner, string method, float time) { s_invokes.Add((owner, method, Time.time + time)); }
        internal static void CancelInvoke(MonoBehaviour owner, string method) { s_invokes.RemoveAll(i => i.owner == (object)owner && (method == null || i.method == method)); }
        internal static bool IsInvoking(MonoBehaviour owner, string method) { return s_invokes.Any(i => i.owner == (object)owner && i.method == method); }
        static void RunInvokes()
        {
            foreach (var inv in s_invokes.ToList())
            {
                if (inv.owner.m_destroyed) { s_invokes.Remove(inv); continue; }
                if (Time.time < inv.time) continue;
                s_invokes.Remove(inv);
                Call(inv.owner, inv.method);
            }
        }

        // ---- destroy ----
        internal static void ScheduleDestroy(Object obj, float t) { s_destroys.Add((obj, Time.time + t)); }
        internal static void DestroyNow(Object obj)
        {
            if (obj.m_destroyed) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform) DestroyNow(child.gameObject);
                foreach (var c in go.m_components.ToList().AsEnumerable().Reverse()) if (!(c is Transform)) DestroyNow(c);
                if (go.transform.m_parent != null) go.transform.m_parent.m_children.Remove(go.transform);
                go.transform.m_destroyed = true;
                go.m_destroyed = true;
                s_objects.Remove(go);
            }
            else if (obj is Component c)
            {
                if (c is Transform) { DestroyNow(c.gameObject); return; }
                if (c is Behaviour b && b.m_enableCalled) { b.m_enableCalled = false; Call(b, "OnDisable"); }
                if (c is MonoBehaviour mb) StopCoroutines(mb, co => true);
                if (c.m_awoken) Call(c, "OnDestroy");
                c.m_destroyed = true;
                c.gameObject.m_components.Remove(c);
                if (c is Behaviour bb) s_behaviours.Remove(bb);
            }
            else obj.m_destroyed = true;
        }

        // ---- the frame ----
        public static int FrameCount { get; private set; }
        public static float GameTime { get; private set; }
        public static float RealTime { get; private set; }

        /// <summary>
        /// A frame runs these steps once each, in this order: Start, Update, invokes, coroutines,
        /// LateUpdate, end-of-frame coroutines and due destroys. FixedUpdate, OnGUI and the physics
        /// or rendering steps are never called in this stub, unlike Unity, whose player loop runs
        /// FixedUpdate zero or more times per frame.
        /// </summary>
        public static void Frame()
        {
            Task[] pending;
            lock (s_requests) { pending = s_requests.ToArray(); s_requests.Clear(); }
            // Pending tracked tasks hold the frame back for up to 60 seconds, and any failure
            // among them is swallowed here. Unity never stalls a frame for a web request; the
            // request simply completes on some later frame.
            try { Task.WaitAll(pending, TimeSpan.FromSeconds(60)); } catch (AggregateException) { }
            FrameCount++;
            // Both clocks move by the fixed 0.02-second step each frame, so 50 frames make one
            // second of RealTime no matter how long a frame really takes. Unity's
            // realtimeSinceStartup follows the wall clock, and its frame time varies from frame to
            // frame.
            RealTime += FrameStep;
            GameTime += FrameStep * Time.timeScale;
            SceneManager.Process();
            FrameStarted?.Invoke();
            foreach (var b in s_behaviours.ToList())
                if (b is MonoBehaviour mb && !mb.m_started && mb.m_enableCalled && !mb.m_destroyed)
                {
                    mb.m_started = true;
                    Call(mb, "Start");
                }
            foreach (var b in s_behaviours.ToList())
                if (b.m_started && b.m_enableCalled && !b.m_destroyed) Call(b, "Update");
            RunInvokes();
            StepCoroutines(false);
            foreach (var b in s_behaviours.ToList())
                if (b.m_started && b.m_enableCalled && !b.m_destroyed) Call(b, "LateUpdate");
            StepCoroutines(true);
            foreach (var d in s_destroys.Where(d => d.time <= Time.time).ToList())
            {
                s_destroys.Remove(d);
                DestroyNow(d.obj);
            }
            Input.EndFrame();
        }

        public static void RunFrames(int count) { for (int i = 0; i < count; i++) Frame(); }

        // ---- finding ----
        internal static GameObject FindByPath(GameObject root, string path, bool fromRoot)
        {
            if (fromRoot)
            {
                if (!path.Contains('/'))
                    return s_objects.FirstOrDefault(g => !g.m_destroyed && g.name == path && g.activeInHierarchy);
                var parts = path.TrimStart('/').Split('/');
                if (root.name != parts[0] || !root.activeInHierarchy) return null;
                var t = parts.Length == 1 ? root.transform : root.transform.Find(string.Join("/", parts.Skip(1)));
                return t != null && t.gameObject.activeInHierarchy ? t.gameObject : null;
            }
            var cur = root.transform;
            foreach (var part in path.Split('/'))
            {
                if (part == "") continue;
                if (part == "..") { cur = cur.parent; if (cur == null) return null; continue; }
                cur = cur.m_children.FirstOrDefault(c => c.gameObject.name == part);
                if (cur == null) return null;
            }
            return cur.gameObject;
        }

        // ---- Instantiate ----
        internal static Object Clone(Object original, Transform parent, bool worldStays, Vector3? position, Quaternion? rotation)
        {
            if (ReferenceEquals(original, null)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                var copy = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, copy, new Dictionary<Object, Object>(), true);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            GameObject clone = null;
            Build(() =>
            {
                clone = CloneTree(srcGo, map);
                clone.name = srcGo.name + "(Clone)";
                foreach (var pair in map.ToList())
                    if (pair.Key is Component sc && !(sc is Transform)) CopyFields(sc, pair.Value, map, IsEngineType(sc.GetType()));
                if (parent != null) clone.transform.SetParent(parent, worldStays);
                if (position.HasValue) clone.transform.position = position.Value;
                if (rotation.HasValue) clone.transform.rotation = rotation.Value;
                return clone;
            }, BuildingPrefab && parent != null && parent.gameObject.m_isPrefab, false);
            return original is GameObject ? clone : map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name) { tag = src.tag, layer = src.layer };
            go.m_activeSelf = src.m_activeSelf;
            if (src.transform is RectTransform sr)
            {
                go.transform.BecomeRect();
                var r = (RectTransform)go.transform;
                r.sizeDelta = sr.sizeDelta; r.anchorMin = sr.anchorMin; r.anchorMax = sr.anchorMax; r.pivot = sr.pivot; r.offsetMin = sr.offsetMin; r.offsetMax = sr.offsetMax;
            }
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localRotation = src.transform.localRotation;
            go.transform.localScale = src.transform.localScale;
            map[src] = go;
            map[src.transform] = go.transform;
            foreach (var c in src.m_components)
            {
                if (c is Transform) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.Attach(go);
                if (c is Behaviour b) ((Behaviour)nc).SetEnabledSilently(b.enabled);
                ComponentAdded(nc);
                map[c] = nc;
            }
            foreach (Transform child in src.transform) CloneTree(child.gameObject, map).transform.SetParent(go.transform, false);
            return go;
        }

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map, bool allFields)
        {
            for (var t = src.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly && f.GetValue(src) is Events.UnityEventBase) { CopyValue(f.GetValue(src), f.GetValue(dst), map); continue; }
                    if (f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType) || f.IsNotSerialized) continue;
                    if (!allFields && (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true) || !Serialized(f.FieldType))) continue;
                    f.SetValue(dst, CopyValue(f.GetValue(src), f.GetValue(dst), map));
                }
        }

        /// <summary>Whether Unity saves a field of this type with its object (a dictionary, or a list of what it can't save, it does not).</summary>
        static bool Serialized(Type t)
        {
            if (t.IsArray) return Element(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Element(t.GetGenericArguments()[0]);
            return !typeof(IEnumerable).IsAssignableFrom(t) || t == typeof(string) || typeof(Object).IsAssignableFrom(t);
        }
        static bool Element(Type t) { return t.IsValueType || t.IsSerializable && Serialized(t) || typeof(Object).IsAssignableFrom(t); }

        static object CopyValue(object v, object fresh, Dictionary<Object, Object> map)
        {
            if (v is Object o) return !ReferenceEquals(o, null) && map.TryGetValue(o, out var m) ? m : v;
            if (v == null || v is string || v.GetType().IsValueType) return v;
            if (v is Array a)
            {
                var na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), null, map), i);
                return na;
            }
            if (v is IList list && v.GetType().IsGenericType && v.GetType().GetConstructor(Type.EmptyTypes) != null)
            {
                var nl = (IList)Activator.CreateInstance(v.GetType());
                foreach (var e in list) nl.Add(CopyValue(e, null, map));
                return nl;
            }
            if (v is Events.UnityEventBase ev && fresh is Events.UnityEventBase nev && fresh.GetType() == v.GetType())
            {
                // listeners set by a view are persistent: they follow the clone, pointed at the cloned targets
                nev.m_calls.Clear();
                // Every delegate in m_calls is carried over to the clone, and any delegate whose
                // target was cloned is pointed at the cloned target. Unity's Instantiate copies
                // only persistent, serialized listeners and drops those added at runtime with
                // AddListener.
                foreach (var d in ev.m_calls)
                    nev.m_calls.Add(d.Target is Object t && map.TryGetValue(t, out var nt) ? Delegate.CreateDelegate(d.GetType(), nt, d.Method) : d);
                return nev;
            }
            return v;
        }
    }

    public partial class Behaviour
    {
        internal void SetEnabledSilently(bool value) { typeof(Behaviour).GetField("m_enabled", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(this, value); }
    }
}
