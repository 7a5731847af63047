/*
 * Starts a stub HTTP server on a free loopback port and launches the built app with a command
 * script. The app's HTTP traffic goes through that server by way of http_proxy, and the app gets a
 * data folder of its own. Servers are memoised in s_ports, one per data file, and all of them are
 * killed when the test process exits. Run writes the commands to commands.txt in the data folder,
 * starts the app with --script and an optional --scene, and returns stdout followed by stderr.
 * ServerLog gathers the server's stdout so tests can check which requests arrived.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Threading;

namespace ElraNix.Tests
{
    /// <summary>Runs the app as run.sh does: the server replacement behind http_proxy, a fresh data folder, typed commands.</summary>
    public static class AppRun
    {
        /// <summary>
        /// Walks up from the build output until a folder holds ElraNix.sln; if none does,
        /// GetDirectoryName eventually yields null and Path.Combine throws.
        /// </summary>
        public static readonly string Root = FindRoot();
        /// <summary>
        /// Yields the build configuration so the app and stub of the same build are used, e.g.
        /// ".../bin/Debug/net10.0/" trimmed to ".../bin/Debug/net10.0", whose parent's name is
        /// "Debug".
        /// </summary>
        static readonly string Config = Path.GetFileName(Path.GetDirectoryName(AppContext.BaseDirectory.TrimEnd('/')));
        /// <summary>
        /// Keyed by the server data path, with "" for the default data; only read or written under
        /// the lock on Root.
        /// </summary>
        static readonly Dictionary<string, int> s_ports = new Dictionary<string, int>();

        static string FindRoot()
        {
            var dir = AppContext.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "ElraNix.sln"))) dir = Path.GetDirectoryName(dir);
            return dir;
        }

        public static string ServerLog { get; private set; } = "";

        /// <summary>The server replacement for a data file (its own data.json when null), started once.</summary>
        static int Server(string serverData)
        {
            // The lock on Root serialises server starts across parallel tests and also guards
            // ServerLog appends.
            lock (Root)
            {
                if (s_ports.TryGetValue(serverData ?? "", out var port)) return port;
                // Binding to port 0 lets the OS pick a free port, which is recorded and then
                // released for the server to take.
                var l = new TcpListener(System.Net.IPAddress.Loopback, 0);
                l.Start();
                port = s_ports[serverData ?? ""] = ((System.Net.IPEndPoint)l.LocalEndpoint).Port;
                l.Stop();
                var psi = new ProcessStartInfo("dotnet", $"{Path.Combine(Root, "stubs/Server/bin", Config, "net10.0/Server.dll")} --urls http://127.0.0.1:{port}")
                { RedirectStandardOutput = true, RedirectStandardError = true };
                if (serverData != null) psi.Environment["SERVER_DATA"] = serverData;
                var server = Process.Start(psi);
                server.OutputDataReceived += (s, e) => { lock (Root) ServerLog += e.Data + "\n"; };
                server.BeginOutputReadLine();
                // Each server lives for the whole test process, shared by every later Run with the
                // same data file.
                AppDomain.CurrentDomain.ProcessExit += (s, e) => server.Kill();
                // Polls up to 100 times, 100 ms apart (about 10 s), until a connection is
                // accepted; the port is returned even if none ever is.
                for (int i = 0; i < 100; i++)
                {
                    try { new TcpClient("127.0.0.1", port).Dispose(); break; } catch (SocketException) { Thread.Sleep(100); }
                }
                return port;
            }
        }

        /// <summary>Runs the app with the commands given, one a line; returns what it printed.</summary>
        public static string Run(string commands, string data = null, string scene = null, string network = null, string serverData = null)
        {
            // A caller-given folder lets several runs share preferences and saved state.
            data ??= Directory.CreateTempSubdirectory("elranix").FullName;
            var script = Path.Combine(data, "commands.txt");
            File.WriteAllText(script, commands);
            var psi = new ProcessStartInfo("dotnet", $"{Path.Combine(Root, "bin", Config, "net10.0/ElraNix.dll")} --script {script}" + (scene == null ? "" : " --scene " + scene))
            { RedirectStandardOutput = true, RedirectStandardError = true, WorkingDirectory = data };
            psi.Environment["http_proxy"] = "http://127.0.0.1:" + Server(serverData);
            // Empty, so no host is exempted from the proxy.
            psi.Environment["no_proxy"] = "";
            psi.Environment["ELRANIX_DATA"] = data;
            if (network != null) psi.Environment["ELRANIX_NETWORK"] = network;
            using var p = Process.Start(psi);
            // Stderr is drained asynchronously while stdout is read to its end, so neither pipe
            // can fill and block the app.
            var err = p.StandardError.ReadToEndAsync();
            var output = p.StandardOutput.ReadToEnd();
            if (!p.WaitForExit(120000)) p.Kill();
            // Stderr comes after stdout, so exceptions the app printed can be checked in the same
            // text.
            return output + err.Result;
        }
    }
}
