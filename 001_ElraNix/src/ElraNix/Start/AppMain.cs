using System;
using System.IO;
using UnityEngine;

namespace ElraNix.Start
{
    /// <summary>
    /// The app's start: registers the views, opens the first scene (start, or the one named by
    /// --scene NAME) and hands over to the host player, which reads typed commands from standard
    /// input or from --script FILE.
    /// </summary>
    public static class AppMain
    {
        public static int Main(string[] args)
        {
            string scene = ConstSceneName.StartScene, script = null;
            for (int i = 0; i + 1 < args.Length; i++)
            {
                if (args[i] == "--scene") scene = args[++i];
                else if (args[i] == "--script") script = args[++i];
            }
            Application.version = StaticFunctionList.VersionCode;
            Views.Register();
            Player.Start(scene);
            using (TextReader input = script == null ? Console.In : new StreamReader(script))
                Player.Run(input);
            return 0;
        }
    }
}
