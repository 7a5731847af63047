// Stand-in for the Unity engine (scenes and events); not Unity's code. A scene is the view that the app's
// start registered under its name, built when the scene loads.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        readonly int m_handle;
        internal Scene(string name, int handle) { this.name = name; m_handle = handle; }
        public string name { get; }
        public int handle { get { return m_handle; } }
        /// <summary>
        /// The path is built from the name under a fixed folder, whether or not such an asset
        /// exists, unlike Unity, which returns the scene's real asset path.
        /// </summary>
        public string path { get { return "Assets/Scenes/" + name + ".unity"; } }
        public bool isLoaded { get { var h = m_handle; return SceneManager.s_loaded.Any(s => s.m_handle == h); } }
        public GameObject[] GetRootGameObjects()
        {
            var me = this;
            return Engine.LiveObjects().Where(g => g.transform.parent == null && !g.m_isPrefab && g.scene == me).ToArray();
        }
        public static bool operator ==(Scene a, Scene b) { return a.m_handle == b.m_handle; }
        public static bool operator !=(Scene a, Scene b) { return a.m_handle != b.m_handle; }
        public override bool Equals(object o) { return o is Scene s && s == this; }
        public override int GetHashCode() { return m_handle; }
    }

    public static class SceneManager
    {
        internal static readonly List<string> s_order = new List<string>();
        static readonly Dictionary<string, Action> s_views = new Dictionary<string, Action>();
        /// <summary>Scene names that came in a loaded asset bundle: they load as empty scenes.</summary>
        public static readonly HashSet<string> BundleScenes = new HashSet<string>();
        internal static readonly List<Scene> s_loaded = new List<Scene>();
        static readonly List<(string name, LoadSceneMode mode, AsyncOperation op)> s_pending = new List<(string, LoadSceneMode, AsyncOperation)>();
        static Scene s_active;
        static int s_nextHandle;
        internal static float s_loadedAt;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;
        public static event UnityAction<Scene, Scene> activeSceneChanged;

        /// <summary>The app's start registers the view that builds each scene.</summary>
        public static void RegisterScene(string name, Action build) { s_views[name] = build; if (!s_order.Contains(name)) s_order.Add(name); }

        public static Scene GetSceneByName(string name) { return s_loaded.FirstOrDefault(s => s.name == name); }
        public static bool SetActiveScene(Scene scene)
        {
            if (!scene.isLoaded) return false;
            var old = s_active;
            s_active = scene;
            Engine.SceneForNewObjects = scene;
            if (old != scene) activeSceneChanged?.Invoke(old, scene);
            return true;
        }

        public static void LoadScene(int index) { LoadScene(s_order[index]); }
        public static void LoadScene(string name) { LoadScene(name, LoadSceneMode.Single); }
        public static void LoadScene(string name, LoadSceneMode mode) { if (Known(name)) s_pending.Add((name, mode, null)); }
        public static AsyncOperation LoadSceneAsync(int index) { return LoadSceneAsync(s_order[index]); }
        public static AsyncOperation LoadSceneAsync(string name) { return LoadSceneAsync(name, LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(string name, LoadSceneMode mode)
        {
            if (!Known(name)) return null;
            var op = new AsyncOperation();
            s_pending.Add((name, mode, op));
            return op;
        }
        public static AsyncOperation UnloadSceneAsync(string name) { return UnloadSceneAsync(GetSceneByName(name)); }
        /// <summary>
        /// Unloads at once and returns a finished operation, whereas Unity unloads over later
        /// frames.
        /// </summary>
        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            var op = new AsyncOperation();
            Unload(scene);
            op.Complete();
            return op;
        }

        static bool Known(string name)
        {
            name = SceneName(name);
            if (s_views.ContainsKey(name) || BundleScenes.Contains(name)) return true;
            Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
            return false;
        }
        static string SceneName(string name) { return System.IO.Path.GetFileNameWithoutExtension(name); }

        static void Unload(Scene scene)
        {
            if (!scene.isLoaded) return;
            foreach (var go in scene.GetRootGameObjects()) Engine.DestroyNow(go);
            s_loaded.Remove(scene);
            sceneUnloaded?.Invoke(scene);
        }

        /// <summary>Runs at each frame's start: async loads advance, and a load whose activation is allowed builds its scene.</summary>
        internal static void Process()
        {
            foreach (var p in s_pending.ToList())
            {
                if (p.op != null)
                {
                    // Progress here rises by 0.3 each frame and stops at 0.9, so an async load
                    // reaches 0.9 on its third frame (0.3, 0.6, 0.9) and builds then if activation
                    // is allowed, while Unity's progress follows the real loading.
                    p.op.progress = Math.Min(0.9f, p.op.progress + 0.3f);
                    if (p.op.progress < 0.9f || !p.op.allowSceneActivation) continue;
                }
                s_pending.Remove(p);
                Load(SceneName(p.name), p.mode);
                p.op?.Complete();
            }
        }

        static void Load(string name, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
                foreach (var s in s_loaded.ToList()) Unload(s);
            var scene = new Scene(name, ++s_nextHandle);
            s_loaded.Add(scene);
            var before = Engine.SceneForNewObjects;
            Engine.SceneForNewObjects = scene;
            s_views.TryGetValue(name, out var view);
            try { Engine.Build(() => { view?.Invoke(); return null; }, false); }
            finally { Engine.SceneForNewObjects = before; }
            if (mode == LoadSceneMode.Single || !s_active.isLoaded) { SetActiveScene(scene); s_loadedAt = Engine.GameTime; }
            sceneLoaded?.Invoke(scene, mode);
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);

    public abstract class UnityEventBase
    {
        protected internal readonly List<Delegate> m_calls = new List<Delegate>();
        public void RemoveAllListeners() { m_calls.Clear(); }
        protected void Raise(params object[] args)
        {
            foreach (var d in m_calls.ToList())
            {
                try { d.DynamicInvoke(args); }
                catch (System.Reflection.TargetInvocationException e) { Debug.LogException(e.InnerException); }
            }
        }
    }
    [Serializable] public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { m_calls.Add(call); }
        public void RemoveListener(UnityAction call) { m_calls.Remove(call); }
        public void Invoke() { Raise(); }
    }
    [Serializable] public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { m_calls.Add(call); }
        public void RemoveListener(UnityAction<T0> call) { m_calls.Remove(call); }
        public void Invoke(T0 arg0) { Raise(arg0); }
    }
    [Serializable] public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) { m_calls.Add(call); }
        public void RemoveListener(UnityAction<T0, T1> call) { m_calls.Remove(call); }
        public void Invoke(T0 arg0, T1 arg1) { Raise(arg0, arg1); }
    }
}
