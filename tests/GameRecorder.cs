using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Newtonsoft.Json;
using StandIn;

namespace Tests
{
    /// <summary>
    /// Records what a game tells its handler, in order.
    /// </summary>
    public class GameRecorder : IGameEventHandler
    {
        public readonly List<Game.GameInfo> States = new List<Game.GameInfo>();
        public readonly List<(int player, int dice)> Throws = new List<(int, int)>();
        public readonly List<(int player, int rank)> Finishes = new List<(int, int)>();
        public readonly List<int> Turns = new List<int>();
        public EndGameResultData End;

        public Game.GameInfo Last => States[States.Count - 1];

        public void InitGameState(string gameInfoJson) => States.Add(JsonConvert.DeserializeObject<Game.GameInfo>(gameInfoJson));
        public void UpdateGameState(string gameinfoJson) => States.Add(JsonConvert.DeserializeObject<Game.GameInfo>(gameinfoJson));
        public void OnThrowDice(int playerIndex, int diceValue) => Throws.Add((playerIndex, diceValue));
        public void OnGameEnd(EndGameResultData endGameResult) => End = endGameResult;
        public void OnPlayerFinishGame(int playerIndex, ulong playerId, int rank, int teamCount, bool hasPenalty) => Finishes.Add((playerIndex, rank));
        public void OnCurrentPlayerChanged(int playerIndex) => Turns.Add(playerIndex);

        /// <summary>
        /// A clean engine for each test: no objects, a fixed seed, an empty data folder.
        /// </summary>
        public static void ResetEngine(int seed = 1)
        {
            Host.Reset();
            // A new start of the program has none of the last one's plain singletons (and the
            // listeners they hold for objects that are gone).
            foreach (var type in typeof(Game).Assembly.GetTypes())
                if (!typeof(UnityEngine.Object).IsAssignableFrom(type) && !type.ContainsGenericParameters)
                    foreach (var field in type.GetFields(BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public))
                        if (field.FieldType == type && !field.IsInitOnly && !field.IsLiteral)
                            field.SetValue(null, null);
            // Nor the image downloads and textures that the last one's hosts left behind.
            foreach (var name in new[] { "downloadingList", "_cachedTextures" })
                ((System.Collections.IDictionary)typeof(CustomizationTexturesCache).GetField(name, BindingFlags.Static | BindingFlags.NonPublic).GetValue(null)).Clear();
            Host.Seed(seed);
            Host.FrameStep = 0.1f;
            Host.PersistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests", Path.GetRandomFileName());
        }
    }
}
