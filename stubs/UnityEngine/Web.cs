// Stand-in for the Unity engine (WWW, WWWForm, asset bundles, caching) doing real HTTP over HttpClient; not Unity's code.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>The one HttpClient of the player: through the http_proxy setting, except for loopback targets.</summary>
    public static class WebRequests
    {
        public static readonly HttpClient Client = new HttpClient(new SocketsHttpHandler
        {
            Proxy = new EnvironmentProxy(),
            UseProxy = true,
            AutomaticDecompression = DecompressionMethods.All,
        });

        sealed class EnvironmentProxy : IWebProxy
        {
            public ICredentials Credentials { get; set; }
            static Uri Address
            {
                get
                {
                    var v = Environment.GetEnvironmentVariable("http_proxy") ?? Environment.GetEnvironmentVariable("HTTP_PROXY");
                    if (string.IsNullOrWhiteSpace(v)) return null;
                    return Uri.TryCreate(v.Contains("://") ? v : "http://" + v, UriKind.Absolute, out var u) ? u : null;
                }
            }
            public Uri GetProxy(Uri destination) { return IsBypassed(destination) ? null : Address; }
            public bool IsBypassed(Uri host) { return host.IsLoopback || Address == null; }
        }

        internal static bool IsFile(string url) { return url.StartsWith("file://", StringComparison.OrdinalIgnoreCase); }
        internal static string FilePath(string url)
        {
            var p = url.Substring(7);
            while (p.StartsWith("//")) p = p.Substring(1);
            return p;
        }
    }

    public enum ThreadPriority { Low = 0, BelowNormal = 1, Normal = 2, High = 4 }

    /// <summary>A download started at once; done from the next frame, since the frame waits for its answer.</summary>
    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly Task m_task;
        readonly CancellationTokenSource m_cancel = new CancellationTokenSource();
        readonly int m_frame = Time.frameCount;
        bool m_waited, m_bundleMade;
        byte[] m_bytes;
        string m_error;
        AssetBundle m_bundle;

        public WWW(string url) : this(url, null, null, null) { }
        public WWW(string url, WWWForm form) : this(url, form.data, form.headers, null) { }
        WWW(string url, byte[] post, Dictionary<string, string> headers, string cacheFile)
        {
            this.url = url;
            m_task = Task.Run(() => Fetch(post, headers, cacheFile));
            Engine.TrackRequest(m_task);
        }

        /// <summary>Downloads an asset bundle, or reads it from the cache folder when this url and version came before.</summary>
        public static WWW LoadFromCacheOrDownload(string url, int version)
        {
            using (var sha = SHA1.Create())
            {
                var key = Convert.ToHexString(sha.ComputeHash(Encoding.UTF8.GetBytes(url))).ToLowerInvariant();
                return new WWW(url, null, null, Path.Combine(Caching.Folder, key + "_" + version));
            }
        }

        async Task Fetch(byte[] post, Dictionary<string, string> headers, string cacheFile)
        {
            try
            {
                if (cacheFile != null && File.Exists(cacheFile)) { m_bytes = File.ReadAllBytes(cacheFile); return; }
                if (WebRequests.IsFile(url)) m_bytes = File.ReadAllBytes(WebRequests.FilePath(url));
                else
                {
                    // the phone with no connection (ELRANIX_NETWORK=none) gets no answer
                    if (Application.internetReachability == NetworkReachability.NotReachable) throw new HttpRequestException("no connection");
                    var req = new HttpRequestMessage(post == null ? HttpMethod.Get : HttpMethod.Post, url);
                    if (post != null)
                    {
                        req.Content = new ByteArrayContent(post);
                        foreach (var h in headers ?? new Dictionary<string, string>())
                            if (!req.Headers.TryAddWithoutValidation(h.Key, h.Value)) req.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                    }
                    using (var resp = await WebRequests.Client.SendAsync(req, m_cancel.Token))
                    {
                        m_bytes = await resp.Content.ReadAsByteArrayAsync(m_cancel.Token);
                        if (!resp.IsSuccessStatusCode) m_error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
                    }
                }
                if (cacheFile != null && m_error == null && AssetBundle.Parse(m_bytes, out _, out _))
                {
                    var tmp = cacheFile + "." + Guid.NewGuid().ToString("N");
                    File.WriteAllBytes(tmp, m_bytes);
                    File.Move(tmp, cacheFile, true);
                }
            }
            catch (Exception e)
            {
                m_error = e is OperationCanceledException && m_cancel.IsCancellationRequested ? "Request aborted" : e.Message;
            }
        }

        public string url { get; }
        /// <summary>
        /// The priority is stored and read back but changes nothing here, while in Unity it sets
        /// the priority of the thread that decompresses an asset bundle.
        /// </summary>
        public ThreadPriority threadPriority { get; set; } = ThreadPriority.Normal;
        public bool isDone { get { return m_waited || m_task.IsCompleted && Time.frameCount > m_frame; } }
        public override bool keepWaiting { get { return !isDone; } }
        /// <summary>
        /// Progress is only ever 0 or 1 in this stub, unlike Unity, which reports the fraction of
        /// the download received so far.
        /// </summary>
        public float progress { get { return isDone ? 1f : 0f; } }
        public string error { get { return isDone ? m_error : null; } }

        // A local file can be waited for; a download that has not come in yet gives nothing.
        bool Ready()
        {
            if (isDone) return true;
            if (WebRequests.IsFile(url))
            {
                try { m_task.Wait(); } catch (AggregateException) { }
                return m_waited = true;
            }
            Debug.LogError("You are trying to load data from a www stream which has not completed the download yet.\nYou need to yield the download or wait until isDone returns true.");
            return false;
        }

        public byte[] bytes { get { return Ready() && m_bytes != null ? m_bytes : new byte[0]; } }
        public string text { get { return Ready() && m_bytes != null ? Encoding.UTF8.GetString(m_bytes) : ""; } }

        public Texture2D texture
        {
            get
            {
                if (!Ready()) return new Texture2D(2, 2);
                if (m_bytes == null) return null;
                var tex = new Texture2D(2, 2);
                return tex.LoadImage(m_bytes) ? tex : new Texture2D(8, 8);
            }
        }

        public void LoadImageIntoTexture(Texture2D tex) { if (Ready() && m_bytes != null) tex.LoadImage(m_bytes); }

        public AssetBundle assetBundle
        {
            get
            {
                if (!Ready()) return null;
                if (!m_bundleMade)
                {
                    m_bundleMade = true;
                    m_bundle = m_error == null ? AssetBundle.Load(m_bytes, url) : null;
                }
                return m_bundle;
            }
        }

        public void Dispose() { if (!m_task.IsCompleted) m_cancel.Cancel(); }
    }

    /// <summary>Form fields, sent url-encoded as a browser posts a form.</summary>
    public class WWWForm
    {
        readonly List<string> m_fields = new List<string>();
        public void AddField(string fieldName, string value, Encoding e)
        {
            m_fields.Add(System.Web.HttpUtility.UrlEncode(fieldName, Encoding.UTF8) + "=" + System.Web.HttpUtility.UrlEncode(value ?? "", e));
        }
        public byte[] data { get { return Encoding.ASCII.GetBytes(string.Join("&", m_fields)); } }
        public Dictionary<string, string> headers { get { return new Dictionary<string, string> { ["Content-Type"] = "application/x-www-form-urlencoded" }; } }
    }

    /// <summary>A bundle file is text: lines "asset: NAME" and "scene: Assets/Scenes/NAME.unity". Assets load as blank objects of that name.</summary>
    public class AssetBundle : Object
    {
        string[] m_assets, m_scenes;
        readonly Dictionary<string, Object> m_loaded = new Dictionary<string, Object>();

        internal static bool Parse(byte[] data, out string[] assets, out string[] scenes)
        {
            var lines = data == null || data.Contains((byte)0) ? new string[0] : Encoding.UTF8.GetString(data).Split('\n').Select(l => l.Trim()).ToArray();
            string[] Values(string key) { return lines.Where(l => l.StartsWith(key + ":")).Select(l => l.Substring(key.Length + 1).Trim()).Where(v => v != "").ToArray(); }
            assets = Values("asset");
            scenes = Values("scene");
            return assets.Length + scenes.Length > 0;
        }

        internal static AssetBundle Load(byte[] data, string source)
        {
            if (!Parse(data, out var assets, out var scenes))
            {
                Debug.LogError("The AssetBundle '" + source + "' can't be loaded because it was not built with the right version or build target.");
                return null;
            }
            foreach (var s in scenes) SceneManager.BundleScenes.Add(Path.GetFileNameWithoutExtension(s));
            return new AssetBundle { m_assets = assets, m_scenes = scenes, name = Path.GetFileName(source.Split('?')[0]) };
        }

        static string ShortName(string entry) { return entry.Contains('/') ? Path.GetFileNameWithoutExtension(entry) : entry; }
        string Find(string name)
        {
            return m_assets.FirstOrDefault(a => string.Equals(a, name, StringComparison.OrdinalIgnoreCase) || string.Equals(ShortName(a), name, StringComparison.OrdinalIgnoreCase));
        }

        public Object mainAsset { get { return m_assets.Length > 0 ? LoadAsset(m_assets[0]) : null; } }
        public bool Contains(string name) { return Find(name) != null; }
        public string[] GetAllScenePaths() { return m_scenes.ToArray(); }
        public Object LoadAsset(string name) { return LoadAsset(name, typeof(Object)); }
        public T LoadAsset<T>(string name) where T : Object { return LoadAsset(name, typeof(T)) as T; }

        public Object LoadAsset(string name, Type type)
        {
            var entry = Find(name);
            if (entry == null) return null;
            bool prefab = type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type);
            var key = prefab ? entry : entry + "|" + type.FullName;
            if (!m_loaded.TryGetValue(key, out var asset) || !asset)
            {
                if (prefab) asset = Engine.Build(() => new GameObject(ShortName(entry)), true);
                else if (type.IsAbstract || type.GetConstructor(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null) return null;
                else { asset = (Object)Activator.CreateInstance(type, true); asset.name = ShortName(entry); }
                m_loaded[key] = asset;
            }
            return typeof(Component).IsAssignableFrom(type) ? ((GameObject)asset).GetComponent(type) : asset;
        }

        public AssetBundleRequest LoadAssetAsync(string name, Type type)
        {
            // The request is already complete when it is returned, unlike Unity, where an
            // asynchronous asset load finishes over later frames.
            var req = new AssetBundleRequest { asset = LoadAsset(name, type) };
            req.Complete();
            return req;
        }

        /// <summary>Frees the bundle (it compares equal to null after); with true, the assets loaded from it go too.</summary>
        public void Unload(bool unloadAllLoadedObjects)
        {
            if (m_destroyed) return;
            if (unloadAllLoadedObjects) foreach (var o in m_loaded.Values) if (o) Engine.DestroyNow(o);
            foreach (var s in m_scenes) SceneManager.BundleScenes.Remove(Path.GetFileNameWithoutExtension(s));
            m_destroyed = true;
        }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    /// <summary>A text asset loaded from a bundle: blank, as bundles carry names only.</summary>
    public class TextAsset : Object
    {
        /// <summary>
        /// Always empty in this stub, unlike Unity, where text gives the contents of the text
        /// asset.
        /// </summary>
        public string text { get { return ""; } }
    }

    /// <summary>The bundle cache: a folder under the temporary cache path.</summary>
    public static class Caching
    {
        internal static string Folder { get { var p = Path.Combine(Application.temporaryCachePath, "UnityCache"); Directory.CreateDirectory(p); return p; } }
        public static bool compressionEnabled { get { return true; } }
        public static bool ready { get { return true; } }
        public static long spaceOccupied { get { return new DirectoryInfo(Folder).EnumerateFiles("*", SearchOption.AllDirectories).Sum(f => f.Length); } }
        public static bool ClearCache()
        {
            try { Directory.Delete(Folder, true); return true; }
            catch (IOException) { return false; }
            catch (UnauthorizedAccessException) { return false; }
        }
    }
}
