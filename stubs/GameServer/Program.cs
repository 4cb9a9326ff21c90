// Plain stand-in for the game's servers: the console start, GameServer <port> <replies file>.
using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        /// <summary>
        /// Listens on 127.0.0.1 until the process is interrupted or terminated. Standard input is
        /// not read, so the server also runs in the background with stdin closed.
        /// </summary>
        public static int Main(string[] args)
        {
            int port;
            if (args.Length != 2 || !int.TryParse(args[0], out port))
            {
                Console.Error.WriteLine("usage: GameServer <port> <replies file>");
                return 2;
            }
            GameServerStandIn server;
            try
            {
                server = GameServerStandIn.FromFile(args[1]);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("GameServer: cannot read " + args[1] + ": " + e.Message);
                return 1;
            }
            server.Log = Console.Out;
            server.Start(port);
            Console.WriteLine("GameServer listening on 127.0.0.1:" + server.Port + " with replies from " + args[1]);
            ManualResetEvent stopped = new ManualResetEvent(false);
            Action<PosixSignalContext> stop = context =>
            {
                context.Cancel = true;
                stopped.Set();
            };
            using PosixSignalRegistration interrupt = PosixSignalRegistration.Create(PosixSignal.SIGINT, stop);
            using PosixSignalRegistration terminate = PosixSignalRegistration.Create(PosixSignal.SIGTERM, stop);
            stopped.WaitOne();
            server.Stop();
            Console.WriteLine("GameServer stopped");
            return 0;
        }
    }
}
