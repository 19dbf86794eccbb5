/*
 * Entry point: it registers the scene builders, then picks a flow by the first argument. Flows
 * that read further words get the whole argument array, and an empty or unknown first argument
 * runs the plain splash start.
 */
using System;
using StandIn;

namespace Example
{
    /// <summary>
    /// Does Unity's part: registers the scenes, loads the first one and runs frames. With no
    /// arguments it starts as the player does; an argument chooses what the user taps.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            // Scenes must be registered before any flow loads one by name.
            Scenes.Register();
            // With no arguments, flow is "" and falls to the default case.
            string flow = args.Length > 0 ? args[0] : "";
            switch (flow)
            {
                case "customize":
                    CustomizeFlow.Run();
                    break;
                case "iap":
                    IapFlow.Run();
                    break;
                case "clan":
                    ClanFlow.Run();
                    break;
                case "menu":
                    // The whole array is passed, args[0] included, so these flows look for later
                    // words such as "concede" or read args[1].
                    MenuFlow.Run(args);
                    break;
                case "online":
                    OnlineFlow.Run(args);
                    break;
                case "ads":
                    AdsFlow.Run();
                    break;
                case "shell":
                    ShellFlow.Run();
                    break;
                case "leaderboard":
                    LeaderboardFlow.Run();
                    break;
                case "offline":
                    OfflineFlow.Run(args);
                    break;
                case "tutorial":
                    TutorialFlow.Run(args);
                    break;
                case "chat":
                    ChatFlow.Run();
                    break;
                case "testgame":
                    TestGameScene.Run();
                    break;
                default:
                    SplashScene.Run();
                    break;
            }
            // This is the only return, so the exit code is 0 whichever flow ran.
            return 0;
        }
    }
}
