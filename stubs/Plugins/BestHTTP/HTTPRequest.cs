// Stand-in for BestHTTP (HTTP requests over HttpClient, answered on the player's thread inside a frame); not BestHTTP's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

namespace BestHTTP
{
    public enum HTTPMethods { Get, Head, Post, Put, Delete, Patch }
    public enum HTTPRequestStates { Initial, Queued, Processing, Finished, Error, Aborted, ConnectionTimedOut, TimedOut }
    public delegate void OnRequestFinishedDelegate(HTTPRequest originalRequest, HTTPResponse response);
    public delegate void OnDownloadProgressDelegate(HTTPRequest originalRequest, long downloaded, long downloadLength);

    public static class HTTPManager
    {
        static HttpClient s_client;
        static readonly List<HTTPRequest> s_running = new List<HTTPRequest>();
        static bool s_hooked;

        public static byte MaxConnectionPerServer { get; set; } = 4;

        /// <summary>Makes the client (default proxy from http_proxy) and hooks the frame that answers requests.</summary>
        public static void Setup()
        {
            lock (s_running)
            {
                if (s_client == null)
                    s_client = new HttpClient(new SocketsHttpHandler { MaxConnectionsPerServer = Math.Max(1, (int)MaxConnectionPerServer), AutomaticDecompression = DecompressionMethods.All })
                    { Timeout = System.Threading.Timeout.InfiniteTimeSpan };
                if (!s_hooked) { s_hooked = true; Engine.FrameStarted += OnFrame; }
            }
        }

        internal static HttpClient Client { get { Setup(); return s_client; } }

        internal static void Start(HTTPRequest request, Task work)
        {
            Setup();
            lock (s_running) s_running.Add(request);
            Engine.TrackRequest(work);
        }

        // Finished requests get their state and callback on the player's thread, at the start of a frame.
        static void OnFrame()
        {
            List<HTTPRequest> done;
            lock (s_running)
            {
                done = s_running.Where(r => r.Work.IsCompleted).ToList();
                s_running.RemoveAll(done.Contains);
            }
            foreach (var r in done) r.Complete();
        }
    }

    public class HTTPRequest : IEnumerator, IDisposable
    {
        readonly List<KeyValuePair<string, string>> m_fields = new List<KeyValuePair<string, string>>();
        CancellationTokenSource m_abort = new CancellationTokenSource();
        long? m_rangeFrom;
        volatile bool m_aborted;
        volatile HTTPRequestStates m_state;
        HTTPResponse m_result;
        HTTPRequestStates m_endState;
        Exception m_error;
        internal Task Work;

        public HTTPRequest(Uri uri) : this(uri, HTTPMethods.Get, null) { }
        public HTTPRequest(Uri uri, HTTPMethods methodType) : this(uri, methodType, null) { }
        public HTTPRequest(Uri uri, OnRequestFinishedDelegate callback) : this(uri, HTTPMethods.Get, callback) { }
        public HTTPRequest(Uri uri, HTTPMethods methodType, OnRequestFinishedDelegate callback)
        {
            Uri = uri;
            MethodType = methodType;
            Callback = callback;
        }

        public Uri Uri { get; private set; }
        public HTTPMethods MethodType { get; set; }
        public OnRequestFinishedDelegate Callback { get; set; }
        public OnDownloadProgressDelegate OnProgress { get; set; }
        public object Tag { get; set; }
        public bool DisableCache { get; set; }
        public bool UseStreaming { get; set; }
        public int StreamFragmentSize { get; set; } = 4 * 1024;
        public TimeSpan Timeout { get; set; } = TimeSpan.FromSeconds(60);
        public TimeSpan ConnectTimeout { get; set; } = TimeSpan.FromSeconds(20);
        public HTTPRequestStates State { get { return m_state; } private set { m_state = value; } }
        public HTTPResponse Response { get; private set; }
        public Exception Exception { get; private set; }

        public void AddField(string fieldName, string value) { m_fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
        public void SetRangeHeader(int firstBytePos) { m_rangeFrom = firstBytePos; }

        public HTTPRequest Send()
        {
            if (State != HTTPRequestStates.Initial && State < HTTPRequestStates.Finished) return this;
            State = HTTPRequestStates.Queued;
            Response = null; Exception = null; m_result = null; m_error = null; m_aborted = false;
            if (m_abort.IsCancellationRequested) m_abort = new CancellationTokenSource();
            Work = Task.Run(Run);
            HTTPManager.Start(this, Work);
            return this;
        }

        public void Abort()
        {
            if (State >= HTTPRequestStates.Finished || State == HTTPRequestStates.Initial) return;
            m_aborted = true;
            m_abort.Cancel();
        }

        async Task Run()
        {
            State = HTTPRequestStates.Processing;
            using var total = CancellationTokenSource.CreateLinkedTokenSource(m_abort.Token);
            using var connect = new CancellationTokenSource();
            total.CancelAfter(Timeout);
            connect.CancelAfter(ConnectTimeout);
            try
            {
                // the phone with no connection (ELRANIX_NETWORK=none) gets no answer
                if (Application.internetReachability == NetworkReachability.NotReachable) throw new HttpRequestException("no connection");
                var message = new HttpRequestMessage(new HttpMethod(MethodType.ToString().ToUpperInvariant()), Uri);
                if (m_fields.Count > 0) message.Content = new FormUrlEncodedContent(m_fields);
                if (m_rangeFrom.HasValue) message.Headers.Range = new RangeHeaderValue(m_rangeFrom.Value, null);
                HttpResponseMessage answer;
                using (var headers = CancellationTokenSource.CreateLinkedTokenSource(total.Token, connect.Token))
                    answer = await HTTPManager.Client.SendAsync(message, HttpCompletionOption.ResponseHeadersRead, headers.Token);
                using (answer)
                {
                    var response = new HTTPResponse((int)answer.StatusCode, answer.ReasonPhrase ?? "", answer.Headers.Concat(answer.Content.Headers));
                    bool streaming = UseStreaming && response.IsSuccess;
                    using (var stream = await answer.Content.ReadAsStreamAsync(total.Token))
                    {
                        var all = new MemoryStream();
                        var buffer = new byte[Math.Max(1, streaming ? StreamFragmentSize : 64 * 1024)];
                        int fill = 0, n;
                        while ((n = await stream.ReadAsync(buffer, fill, buffer.Length - fill, total.Token)) > 0)
                        {
                            fill += n;
                            response.Downloaded += n;
                            if (fill < buffer.Length) continue;
                            if (streaming) response.Fragments.Add(buffer.ToArray());
                            else all.Write(buffer, 0, fill);
                            fill = 0;
                        }
                        if (streaming && fill > 0) response.Fragments.Add(buffer.Take(fill).ToArray());
                        if (!streaming) { all.Write(buffer, 0, fill); response.Data = all.ToArray(); }
                    }
                    m_result = response;
                    m_endState = HTTPRequestStates.Finished;
                }
            }
            catch (Exception e) when (e is OperationCanceledException || e is TimeoutException)
            {
                m_endState = m_aborted ? HTTPRequestStates.Aborted : connect.IsCancellationRequested && m_result == null && !total.IsCancellationRequested
                    ? HTTPRequestStates.ConnectionTimedOut : HTTPRequestStates.TimedOut;
            }
            catch (Exception e)
            {
                m_error = e;
                m_endState = m_aborted ? HTTPRequestStates.Aborted : HTTPRequestStates.Error;
            }
        }

        // On the player's thread: the answer becomes visible and the callback runs (streamed data first as Processing).
        internal void Complete()
        {
            Response = m_result;
            Exception = m_error;
            if (Response != null)
                OnProgress?.Invoke(this, Response.Downloaded, Response.ContentLength ?? Response.Downloaded);
            // With UseStreaming, every fragment is held until the download ends and is handed over
            // in one Processing callback just before the final one, unlike BestHTTP, which calls
            // back with fragments while the body is still arriving.
            if (m_endState == HTTPRequestStates.Finished && UseStreaming && Response.Fragments.Count > 0)
            {
                State = HTTPRequestStates.Processing;
                Raise();
            }
            if (Response != null) Response.IsStreamingFinished = true;
            State = m_endState;
            Raise();
        }

        void Raise()
        {
            try { Callback?.Invoke(this, Response); }
            catch (Exception e) { Debug.LogException(e); }
        }

        public object Current { get { return null; } }
        public bool MoveNext() { return State < HTTPRequestStates.Finished; }
        public void Reset() { }
        public void Dispose() { m_abort.Dispose(); }
    }

    public class HTTPResponse
    {
        internal readonly List<byte[]> Fragments = new List<byte[]>();
        internal long Downloaded;

        internal HTTPResponse(int status, string message, IEnumerable<KeyValuePair<string, IEnumerable<string>>> headers)
        {
            StatusCode = status;
            Message = message;
            Headers = new Dictionary<string, List<string>>(StringComparer.OrdinalIgnoreCase);
            foreach (var h in headers)
            {
                if (!Headers.TryGetValue(h.Key, out var list)) Headers[h.Key] = list = new List<string>();
                list.AddRange(h.Value);
            }
        }

        public int StatusCode { get; private set; }
        public string Message { get; private set; }
        internal Dictionary<string, List<string>> Headers { get; private set; }
        public bool IsSuccess { get { return StatusCode >= 200 && StatusCode < 300 || StatusCode == 304; } }
        /// <summary>
        /// IsFromCache is fixed at false because this stub keeps no cache, whereas BestHTTP can
        /// answer from its cache and then reports true; DisableCache is accepted but never read.
        /// </summary>
        public bool IsFromCache { get { return false; } }
        public bool IsStreamingFinished { get; internal set; }
        public byte[] Data { get; internal set; }
        public string DataAsText { get { return Data == null ? null : Encoding.UTF8.GetString(Data); } }
        public Texture2D DataAsTexture2D
        {
            get
            {
                if (Data == null) return null;
                var texture = new Texture2D(0, 0);
                texture.LoadImage(Data);
                return texture;
            }
        }
        internal long? ContentLength { get { var v = GetFirstHeaderValue("content-length"); return long.TryParse(v, out var n) ? n : (long?)null; } }

        public string GetFirstHeaderValue(string name) { return Headers.TryGetValue(name, out var list) && list.Count > 0 ? list[0] : null; }

        /// <summary>The streamed fragments received since the last call, or null when there are none.</summary>
        public List<byte[]> GetStreamedFragments()
        {
            if (Fragments.Count == 0) return null;
            var list = Fragments.ToList();
            Fragments.Clear();
            return list;
        }
    }
}
