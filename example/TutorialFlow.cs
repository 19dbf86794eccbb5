using System;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using ZenvoTor.TutorialSystem;

namespace Example
{
    /// <summary>
    /// The tutorial as its menu entry would start it, e.g. `tutorial Players4Ludo`: the Game scene
    /// with the preset board; each throw of the player's seat is tapped through the forced-click
    /// highlight over the dice. Prints the board, the scripted throws and the moves.
    /// </summary>
    public static class TutorialFlow
    {
        public static void Run(string[] args)
        {
            Host.FrameStep = 0.1f;
            var type = args.Length > 1 ? Enum.Parse<Board.BoardType>(args[1]) : Board.BoardType.Players4Ludo;
            Start(type);
            Console.WriteLine("Board: " + OfflineFlow.Board());
            PlayScript(type, Console.WriteLine);
            Console.WriteLine("Board: " + OfflineFlow.Board());
        }

        public static void Start(Board.BoardType type)
        {
            var ai = Player.PlayerType.Ai;
            var carrier = new DataCarrier();
            carrier.putValue(DataCarrierKeys.TUTORIAL_DATA_KEY, new TutorialGameLauncher.GameLaunchingData
            {
                boardType = type,
                groupMode = GameLauncher.GroupMode.NoGroup,
                playerTypes = new[] { Player.PlayerType.Human, ai, ai, ai },
            });
            carrier.LoadScene("Game");
            Host.Frame();
        }

        /// <summary>
        /// Plays as many throws as the tutorial scripts for this board.
        /// </summary>
        public static void PlayScript(Board.BoardType type, Action<string> print)
        {
            int throws = 0, scripted = type == Board.BoardType.Players4Ludo || type == Board.BoardType.Players6Ludo ? 12 : 2;
            OfflineFlow.Play(line => { throws += line.Contains(" throws ") ? 1 : 0; print(line); }, () => throws >= scripted,
                dice => dice.isActiveAndEnabled && TapThroughHighlight(dice, () => print("Highlight tapped")));
        }

        /// <summary>
        /// Puts the highlight over the target and taps the highlight.
        /// </summary>
        public static bool TapThroughHighlight(Button target, Action onClick)
        {
            UIForceClickHelper.Instance.ShowHighlight((RectTransform)target.transform, UIForceClickHelper.ArrowPosition.Bottom, onClick);
            return Host.Tap(UIForceClickHelper.Instance.Hole.GetComponent<Button>());
        }

        /// <summary>
        /// The overlay of the Game scene: the highlight's hole and the blocker take the taps.
        /// </summary>
        public static void BuildOverlay(Transform canvas)
        {
            var overlay = new GameObject("TutorialPrefabUI");
            overlay.transform.SetParent(canvas, false);
            var highlight = new GameObject("Highlight");
            highlight.transform.SetParent(overlay.transform, false);
            var helper = highlight.AddComponent<UIForceClickHelper>();
            helper.Hole.gameObject.AddComponent<Button>().onClick.AddListener(helper.Pressed_Highlight);
            helper.Bloker.AddComponent<Button>().onClick.AddListener(helper.Pressed_Bloker);
        }
    }
}
