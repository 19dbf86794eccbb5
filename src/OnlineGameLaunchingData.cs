using UnityEngine;

// TEMPORARY until issue 8 takes src/OnlineGameLauncher.cs into the build: only its launch data,
// with the same fields, so that the menu can hand them on. Delete this file at that merge.
public class OnlineGameLauncher : GameLauncher
{
    public class GameLaunchingData
    {
        public Board.BoardType boardType;
        public GameLauncher.GroupMode groupMode;
        public ServerConnectData.TableType tableType;
        public bool undoneGame;
        public Color selectedColor;
    }
}
