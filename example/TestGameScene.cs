using System;
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// The debug "TestGame" scene: the test launcher with its visualiser on one object, and its two
    /// buttons. `testgame` starts a game, resets it after a few throws and plays the new one to its
    /// end, printing the visualiser's log.
    /// </summary>
    public static class TestGameScene
    {
        public static void Build()
        {
            var canvas = new GameObject("Canvas").AddComponent<Canvas>();
            var launcher = new GameObject("TestGameLauncher");
            launcher.transform.SetParent(canvas.transform, false);
            launcher.AddComponent<TestGameVisualiser>();
            Button(canvas.transform, "StartAGameButton").onClick.AddListener(launcher.AddComponent<TestGameLauncher>().StartAGame);
            Button(canvas.transform, "ResetGameButton").onClick.AddListener(launcher.GetComponent<TestGameLauncher>().Pressed_ResetGame);
        }

        public static void Run()
        {
            Host.FrameStep = 0.1f;
            Host.Verbose = true;
            Host.LoadScene("TestGame");
            Play();
        }

        /// <summary>
        /// Taps start, taps reset after five throws, then runs until the game ends.
        /// </summary>
        public static bool Play()
        {
            Host.Tap(GameObject.Find("/Canvas/StartAGameButton").GetComponent<Button>());
            Host.RunUntil(() => Host.Logs.Count(l => l.Contains(" throws ")) >= 5);
            Host.Tap(GameObject.Find("/Canvas/ResetGameButton").GetComponent<Button>());
            return Host.RunUntil(() => Host.Logs.Contains("Test game: ended"), 3600);
        }

        private static Button Button(Transform parent, string name)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent, false);
            return go.AddComponent<Button>();
        }
    }
}
