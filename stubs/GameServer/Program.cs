// Stand-in for the game's server, written for this project: the console program around GameServer.Server.
using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace GameServer
{
    /// Usage: GameServer [port [name=value...]]. Without a port (or with 0) a free one is taken; each
    /// name=value sets a value of the config the login reads (e.g. force_update_version_android=12).
    /// Prints the URL to give the game (start/ takes it as its argument), then serves until Ctrl+C
    /// or SIGTERM.
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 0;
            Server server = new Server();
            for (int i = 1; i < args.Length; i++)
            {
                string[] setting = args[i].Split('=', 2);
                server.SetConfig(setting[0], setting[1]);
            }
            string url = server.Start(port);
            Console.WriteLine(url);
            Console.Out.Flush();

            ManualResetEvent stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (sender, e) =>
            {
                e.Cancel = true;
                stop.Set();
            };
            using PosixSignalRegistration term = PosixSignalRegistration.Create(PosixSignal.SIGTERM, context =>
            {
                context.Cancel = true;
                stop.Set();
            });

            stop.WaitOne();
            server.Stop();
            return 0;
        }
    }
}
