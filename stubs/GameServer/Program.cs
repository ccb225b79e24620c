// Stand-in for the game's server, written for this project: the console program around GameServer.Server.
using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace GameServer
{
    /// Usage: GameServer [port]. Without a port a free one is taken. Prints the URL to give the
    /// game (start/ takes it as its argument), then serves until Ctrl+C or SIGTERM.
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 0;
            Server server = new Server();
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
