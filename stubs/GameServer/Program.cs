// Stand-in for the game's server: the command-line entry, `GameServer PORT`.
using System;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port;
            if (args.Length < 1 || !int.TryParse(args[0], out port) || port < 0 || port > 65535)
            {
                Console.Error.WriteLine("usage: GameServer PORT");
                return 2;
            }

            var host = new GameServerHost();
            host.Start(port);
            Console.WriteLine("GameServer listening on " + host.BaseUrl);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
