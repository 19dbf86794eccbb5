// Stand-in for the game's server: the command-line entry, `GameServer PORT [MATCHPORT [SPEED]]`.
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Mirror;
using StandIn;
using UnityEngine;

namespace GameServer
{
    public static class Program
    {
        /// <summary>
        /// HTTP on PORT, the match service on MATCHPORT (PORT + 1 if left out). The matches run on
        /// this program's own engine world, whose simulated clock runs SPEED times as fast as real
        /// time (1 if left out).
        /// </summary>
        public static int Main(string[] args)
        {
            int port;
            int matchPort = 0;
            float speed = 1;
            if (args.Length < 1 || !int.TryParse(args[0], out port) || port < 0 || port > 65535
                || (args.Length > 1 && !int.TryParse(args[1], out matchPort))
                || (args.Length > 2 && (!float.TryParse(args[2], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out speed) || speed <= 0)))
            {
                Console.Error.WriteLine("usage: GameServer PORT [MATCHPORT [SPEED]]");
                return 2;
            }

            var host = new GameServerHost();
            host.Start(port);
            Console.WriteLine("GameServer listening on " + host.BaseUrl);

            Host.PersistentDataPath = Path.Combine(Path.GetTempPath(), "game-server", Path.GetRandomFileName());
            Host.FrameStep = 0.1f;
            var service = new GameObject("MatchService").AddComponent<MatchService>();
            service.State = host.State;
            service.networkPort = args.Length > 1 ? matchPort : host.Port + 1;
            service.playerPrefab = Host.Prefab("NetworkPlayer", typeof(NetworkIdentity), typeof(NetworkPlayer), typeof(ServerChat));
            service.StartServer();
            Console.WriteLine("GameServer matches on 127.0.0.1:" + service.networkPort);

            var clock = Stopwatch.StartNew();
            while (true)
            {
                Host.Frame();
                double ahead = Time.unscaledTime / speed - clock.Elapsed.TotalSeconds;
                if (ahead > 0)
                    Thread.Sleep(TimeSpan.FromSeconds(ahead));
            }
        }
    }
}
