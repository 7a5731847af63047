// The remote console's viewer: hosts as the editor side (RalneRia's SConsoleNetwork) and prints
// each log the app sends. Run: dotnet run --file console-viewer.cs [PORT]   (default 27889)
#:project ElraNix.csproj
using RalneRia;

var viewer = new SConsoleNetwork(SConsoleType.EDITOR);
viewer.delegateOnReceiveLog = log => Console.WriteLine(log.logType + ": " + log.logContent);
viewer.StartHost(args.Length > 0 ? int.Parse(args[0]) : SConsoleNetworkUtil.DEFAULT_PORT, SConsoleNetworkUtil.DEFAULT_MAX_CONNECTION, false);
Console.WriteLine("viewer: listening on 127.0.0.1:" + viewer.GetSocketPort());
while (true) { viewer.Update(); Thread.Sleep(50); }
