// Stand-in for Vuforia (AR camera tracking): trackers, data sets read from their .xml files, and trackable events the
// host player raises with "track NAME found|lost"; not Vuforia's code. No camera: nothing is seen unless the player says so.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Vuforia
{
    public static class VuforiaUnity
    {
        public enum InitError
        {
            INIT_SUCCESS = 100, INIT_ERROR = -1, INIT_DEVICE_NOT_SUPPORTED = -2, INIT_NO_CAMERA_ACCESS = -3, INIT_LICENSE_ERROR_MISSING_KEY = -4,
            INIT_LICENSE_ERROR_INVALID_KEY = -5, INIT_LICENSE_ERROR_NO_NETWORK_PERMANENT = -6, INIT_LICENSE_ERROR_NO_NETWORK_TRANSIENT = -7,
            INIT_LICENSE_ERROR_CANCELED_KEY = -8, INIT_LICENSE_ERROR_PRODUCT_TYPE_MISMATCH = -9, INIT_EXTERNAL_DEVICE_NOT_DETECTED = -10,
            INIT_LICENSE_ERROR_NO_INTERNET_CONNECTION = -11, INIT_LICENSE_ERROR_INVALID_CERTIFICATE = -12, INIT_LICENSE_ERROR_INVALID_SIGNATURE = -13
        }
        public enum StorageType { STORAGE_APP, STORAGE_APPRESOURCE, STORAGE_ABSOLUTE }
    }

    public static class VuforiaRuntimeUtilities
    {
        /// <summary>
        /// Always true in this stub, unlike Vuforia, where it reports whether Vuforia is enabled
        /// for the player.
        /// </summary>
        public static bool IsVuforiaEnabled() { return true; }
    }

    /// <summary>Initialisation always succeeds here, so the error callbacks are kept and never raised.</summary>
    public class VuforiaRuntime
    {
        readonly List<Action<VuforiaUnity.InitError>> m_errorCallbacks = new List<Action<VuforiaUnity.InitError>>();
        public static VuforiaRuntime Instance { get; } = new VuforiaRuntime();
        public void RegisterVuforiaInitErrorCallback(Action<VuforiaUnity.InitError> callback) { m_errorCallbacks.Add(callback); }
        public void UnregisterVuforiaInitErrorCallback(Action<VuforiaUnity.InitError> callback) { m_errorCallbacks.Remove(callback); }
    }

    public class VuforiaAbstractBehaviour : MonoBehaviour { }
    public class VuforiaBehaviour : VuforiaAbstractBehaviour { }

    public class CameraDevice
    {
        public enum FocusMode { FOCUS_MODE_NORMAL, FOCUS_MODE_TRIGGERAUTO, FOCUS_MODE_CONTINUOUSAUTO, FOCUS_MODE_INFINITY, FOCUS_MODE_MACRO }
        public static CameraDevice Instance { get; } = new CameraDevice();
        /// <summary>
        /// This stub only logs the mode and always returns true, whereas Vuforia returns false when
        /// the device camera does not support the requested focus mode.
        /// </summary>
        public bool SetFocusMode(FocusMode mode) { Debug.Log("Vuforia camera focus mode " + mode); return true; }
    }

    public interface Trackable
    {
        string Name { get; }
    }

    public class ImageTarget : Trackable
    {
        internal ImageTarget(string name) { Name = name; }
        public string Name { get; private set; }
        /// <summary>
        /// This stub only logs and returns true, whereas in Vuforia this call starts extended
        /// tracking of the target and can fail.
        /// </summary>
        public bool StartExtendedTracking() { Debug.Log("Vuforia extended tracking of " + Name); return true; }
    }

    /// <summary>A target in a data set file: the ImageTarget elements' names.</summary>
    public class DataSet
    {
        internal readonly List<ImageTarget> Trackables = new List<ImageTarget>();
        internal string Path;

        // App resources are the data sets shipped under StreamingAssets/QCAR, as Vuforia packs them.
        static string Where(string path, VuforiaUnity.StorageType storage)
        {
            if (storage == VuforiaUnity.StorageType.STORAGE_ABSOLUTE) return path;
            if (!path.EndsWith(".xml", StringComparison.OrdinalIgnoreCase)) path = "QCAR/" + path + ".xml";
            return System.IO.Path.Combine(storage == VuforiaUnity.StorageType.STORAGE_APP ? Application.persistentDataPath : Application.streamingAssetsPath, path);
        }

        public static bool Exists(string name) { return Exists(name, VuforiaUnity.StorageType.STORAGE_APPRESOURCE); }
        public static bool Exists(string path, VuforiaUnity.StorageType storageType) { return File.Exists(Where(path, storageType)); }

        public bool Load(string name) { return Load(name, VuforiaUnity.StorageType.STORAGE_APPRESOURCE); }
        public bool Load(string path, VuforiaUnity.StorageType storageType)
        {
            var file = Where(path, storageType);
            try
            {
                // This stub reads only the name attribute of each ImageTarget element, whereas
                // Vuforia also needs the data set's .dat file and loads the targets' features from
                // it.
                var names = XDocument.Load(file).Descendants("ImageTarget").Select(e => (string)e.Attribute("name")).Where(n => n != null).ToList();
                Trackables.Clear();
                Trackables.AddRange(names.Select(n => new ImageTarget(n)));
                Path = file;
                return true;
            }
            catch (Exception e) when (e is IOException || e is System.Xml.XmlException || e is UnauthorizedAccessException)
            {
                return false;
            }
        }
    }

    public abstract class Tracker
    {
        public bool IsActive { get; private set; }
        /// <summary>
        /// This stub always succeeds and only sets the flag, whereas Vuforia starts the actual
        /// tracker and returns false when that fails.
        /// </summary>
        public bool Start() { IsActive = true; return true; }
        public void Stop() { IsActive = false; }
    }

    public class ObjectTracker : Tracker
    {
        readonly List<DataSet> m_active = new List<DataSet>();
        public DataSet CreateDataSet() { return new DataSet(); }
        public IEnumerable<DataSet> GetActiveDataSets() { return m_active.ToList(); }

        /// <summary>Each target of an activated data set gets a behaviour on a new "New Game Object", as Vuforia makes them.</summary>
        public bool ActivateDataSet(DataSet dataSet)
        {
            if (dataSet == null || dataSet.Path == null) return false;
            if (m_active.Contains(dataSet)) return true;
            m_active.Add(dataSet);
            foreach (var target in dataSet.Trackables)
            {
                if (TrackableBehaviour.Live().Any(b => b.Trackable == target)) continue;
                var b = new GameObject("New Game Object").AddComponent<ImageTargetBehaviour>();
                b.Set(target);
            }
            return true;
        }
        public bool DeactivateDataSet(DataSet dataSet) { return m_active.Remove(dataSet); }
    }

    public class StateManager
    {
        public IEnumerable<TrackableBehaviour> GetTrackableBehaviours() { return TrackableBehaviour.Live(); }
        public void DestroyTrackableBehavioursForTrackable(Trackable trackable, bool destroyGameObjects)
        {
            foreach (var b in TrackableBehaviour.Live().Where(b => b.Trackable == trackable))
                Object.Destroy(destroyGameObjects ? (Object)b.gameObject : b);
        }
    }

    public class TrackerManager
    {
        readonly Dictionary<Type, Tracker> m_trackers = new Dictionary<Type, Tracker>();
        readonly StateManager m_state = new StateManager();
        public static TrackerManager Instance { get; } = new TrackerManager();
        public T GetTracker<T>() where T : Tracker, new()
        {
            if (!m_trackers.TryGetValue(typeof(T), out var t)) m_trackers[typeof(T)] = t = new T();
            return (T)t;
        }
        public StateManager GetStateManager() { return m_state; }
    }

    public interface ITrackableEventHandler
    {
        void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus);
    }

    public abstract class TrackableBehaviour : MonoBehaviour
    {
        public enum Status { NOT_FOUND = -1, UNKNOWN = 0, UNDEFINED = 1, DETECTED = 2, TRACKED = 3, EXTENDED_TRACKED = 4 }
        static readonly List<TrackableBehaviour> s_all = new List<TrackableBehaviour>();
        readonly List<ITrackableEventHandler> m_handlers = new List<ITrackableEventHandler>();
        [SerializeField] protected string mTrackableName = "";

        protected TrackableBehaviour() { s_all.Add(this); }
        internal static List<TrackableBehaviour> Live() { s_all.RemoveAll(b => !b); return s_all.ToList(); }

        public string TrackableName { get { return mTrackableName; } }
        public Trackable Trackable { get; protected set; }
        Status m_status = Status.NOT_FOUND;

        public void RegisterTrackableEventHandler(ITrackableEventHandler handler)
        {
            m_handlers.Add(handler);
            handler.OnTrackableStateChanged(m_status, m_status);
        }

        /// <summary>The camera found or lost the target: every registered handler hears the change.</summary>
        public void RaiseStatusChanged(Status newStatus)
        {
            var previous = m_status;
            m_status = newStatus;
            foreach (var h in m_handlers.ToList()) h.OnTrackableStateChanged(previous, newStatus);
        }

        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
        static void RegisterCommand()
        {
            PlayerCommands.Handlers["track"] = a =>
            {
                if (a.Length < 2 || a[a.Length - 1] != "found" && a[a.Length - 1] != "lost") throw new ArgumentException("track NAME found|lost");
                string name = string.Join(" ", a.Take(a.Length - 1));
                var targets = Live().Where(b => b.TrackableName == name || b.gameObject.name == name).ToList();
                if (targets.Count == 0) throw new ArgumentException("no trackable " + name);
                foreach (var b in targets) b.RaiseStatusChanged(a[a.Length - 1] == "found" ? Status.TRACKED : Status.NOT_FOUND);
                return true;
            };
        }
    }

    public class ImageTargetBehaviour : TrackableBehaviour
    {
        public ImageTarget ImageTarget { get { return (ImageTarget)Trackable; } }
        internal void Set(ImageTarget target) { mTrackableName = target.Name; Trackable = target; }
    }
}
