// Replacement for the SPlugins network library (AsyncSocketServer, AsyncSocketClient): length-framed packets over real TCP on loopback.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;

namespace SPluginsNetwork
{
    public enum NetworkEventType { OPEN_LOCAL, ACCEPTED, CONNECTION_SUCCESS, DISCONNECTED }

    /// <summary>Shared part: each packet goes as an Int32 length and its bytes. Receive and network events come on the socket's thread (the caller queues them itself); messages come on the main thread at the next frame.</summary>
    public abstract class AsyncSocketBase
    {
        const int MaxPacketSize = 16 << 20;
        static readonly Queue<Action> s_mainThread = new Queue<Action>();
        Action<LogType, string> _delegateNetworkMessage;
        protected volatile bool _shoutDown;

        static AsyncSocketBase()
        {
            Engine.FrameStarted += () =>
            {
                Action[] pending;
                lock (s_mainThread) { pending = s_mainThread.ToArray(); s_mainThread.Clear(); }
                foreach (var action in pending) action();
            };
        }

        public Action<byte[]> delegateOnReceive { get; set; }
        public Action<NetworkEventType> delegateOnNetworkEvent { get; set; }
        public int port { get; protected set; }
        public void RegisterDelegateNetworkMessage(Action<LogType, string> delegate_) { _delegateNetworkMessage = delegate_; }
        public bool IsShoutDown() { return _shoutDown; }

        protected void Message(LogType type, string text)
        {
            var d = _delegateNetworkMessage;
            if (d != null) lock (s_mainThread) s_mainThread.Enqueue(() => d(type, text));
        }

        protected void RaiseEvent(NetworkEventType type)
        {
            try { if (!_shoutDown) delegateOnNetworkEvent?.Invoke(type); }
            catch (Exception e) { Message(LogType.Exception, e.ToString()); }
        }

        protected static void Send(TcpClient client, byte[] buffer, int size)
        {
            try
            {
                var stream = client.GetStream();
                lock (client) { stream.Write(BitConverter.GetBytes(size), 0, 4); stream.Write(buffer, 0, size); }
            }
            catch (Exception) { client.Close(); }
        }

        /// <summary>Reads packets until the connection ends, then calls Closed.</summary>
        protected void StartReceive(TcpClient client)
        {
            new Thread(() =>
            {
                try
                {
                    var stream = client.GetStream();
                    var head = new byte[4];
                    while (!_shoutDown)
                    {
                        stream.ReadExactly(head, 0, 4);
                        int size = BitConverter.ToInt32(head, 0);
                        if (size < 0 || size > MaxPacketSize) throw new InvalidDataException("bad packet size " + size);
                        var data = new byte[size];
                        stream.ReadExactly(data, 0, size);
                        try { delegateOnReceive?.Invoke(data); }
                        catch (Exception e) { Message(LogType.Exception, e.ToString()); }
                    }
                }
                catch (Exception) { }
                client.Close();
                Closed(client);
            }) { IsBackground = true, Name = GetType().Name }.Start();
        }

        protected abstract void Closed(TcpClient client);
    }

    public class AsyncSocketServer : AsyncSocketBase
    {
        TcpListener _listener;
        readonly List<TcpClient> _clients = new List<TcpClient>();
        int _maxConnection;

        /// <summary>Listens on 127.0.0.1; a busy port moves to the next one when autoIncrementPort_ is set.</summary>
        public void StartServer(ref int port_, int maxConnection_, bool autoIncrementPort_)
        {
            _maxConnection = maxConnection_;
            while (true)
            {
                var listener = new TcpListener(IPAddress.Loopback, port_);
                try { listener.Start(maxConnection_); _listener = listener; break; }
                catch (SocketException e)
                {
                    listener.Stop();
                    if (e.SocketErrorCode != SocketError.AddressAlreadyInUse || !autoIncrementPort_ || port_ >= IPEndPoint.MaxPort)
                    {
                        _shoutDown = true;
                        Message(LogType.Error, "Server: cannot listen on port " + port_ + ": " + e.Message);
                        return;
                    }
                    port_++;
                }
            }
            port = port_;
            Message(LogType.Log, "Server: listening on 127.0.0.1:" + port_);
            new Thread(Accept) { IsBackground = true, Name = "AsyncSocketServer.Accept" }.Start();
        }

        void Accept()
        {
            while (!_shoutDown)
            {
                TcpClient client;
                try { client = _listener.AcceptTcpClient(); }
                catch (Exception) { return; }
                lock (_clients)
                {
                    if (_shoutDown || _clients.Count >= _maxConnection)
                    {
                        client.Close();
                        Message(LogType.Warning, "Server: connection refused (max " + _maxConnection + ")");
                        continue;
                    }
                    _clients.Add(client);
                }
                client.NoDelay = true;
                Message(LogType.Log, "Server: accepted " + client.Client.RemoteEndPoint);
                RaiseEvent(NetworkEventType.ACCEPTED);
                StartReceive(client);
            }
        }

        protected override void Closed(TcpClient client)
        {
            lock (_clients) { if (!_clients.Remove(client)) return; }
            Message(LogType.Log, "Server: client disconnected");
            RaiseEvent(NetworkEventType.DISCONNECTED);
        }

        public void SendToAllClients(byte[] buffer_, int size_)
        {
            TcpClient[] clients;
            lock (_clients) clients = _clients.ToArray();
            foreach (var client in clients) Send(client, buffer_, size_);
        }

        public void ShoutDown()
        {
            _shoutDown = true;
            _listener?.Stop();
            lock (_clients) { foreach (var client in _clients) client.Close(); _clients.Clear(); }
        }
    }

    public class AsyncSocketClient : AsyncSocketBase
    {
        TcpClient _client;

        /// <summary>Connects to a loopback host; when refused and autoIncrementPort_ is set, tries the next ports (as a host moves up from a busy one).</summary>
        public void ConnectServer(string ipAdress_, int port_, bool autoIncrementPort_)
        {
            ShoutDown();
            _shoutDown = false;
            IPAddress address;
            if (ipAdress_ == "localhost") address = IPAddress.Loopback;
            else if (!IPAddress.TryParse(ipAdress_, out address) || !IPAddress.IsLoopback(address))
            {
                // This machine may reach loopback only: another address is refused without dialing.
                _shoutDown = true;
                Message(LogType.Error, "Client: cannot connect to " + ipAdress_ + ":" + port_ + " (only loopback is reachable)");
                return;
            }
            int tries = autoIncrementPort_ ? 10 : 1;
            for (int i = 0; i < tries && port_ + i <= IPEndPoint.MaxPort; i++)
            {
                var client = new TcpClient(address.AddressFamily) { NoDelay = true };
                try { client.Connect(address, port_ + i); }
                catch (SocketException) { client.Close(); continue; }
                _client = client;
                port = port_ + i;
                Message(LogType.Log, "Client: connected to " + address + ":" + port);
                RaiseEvent(NetworkEventType.CONNECTION_SUCCESS);
                StartReceive(client);
                return;
            }
            _shoutDown = true;
            Message(LogType.Error, "Client: cannot connect to " + address + ":" + port_);
        }

        protected override void Closed(TcpClient client)
        {
            if (client != _client || _shoutDown) return;
            Message(LogType.Warning, "Client: disconnected from the server");
            RaiseEvent(NetworkEventType.DISCONNECTED);
            _shoutDown = true;
        }

        public void SendToServer(byte[] buffer_, int size_)
        {
            var client = _client;
            if (client != null && !_shoutDown) Send(client, buffer_, size_);
        }

        public void ShoutDown()
        {
            _shoutDown = true;
            _client?.Close();
            _client = null;
        }
    }
}
