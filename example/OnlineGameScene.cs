using System.Linq;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// The online part of the "Game" scene: the lobby with a row for each of the six seats under its
    /// search header, and the online launcher with its network client and the seat prefab.
    /// </summary>
    public static class OnlineGameScene
    {
        public static OnlineGameLauncher Build(Transform canvas)
        {
            var lobby = GameScene.Child(canvas, "Lobby").AddComponent<LobbyManager>();
            lobby.Players = Enumerable.Range(0, 6).Select(seat =>
            {
                var row = GameScene.Child(lobby.TopObject.transform, "Player " + seat).AddComponent<PlayerSearchRecordUi>();
                row.UserProfile.gameObject.AddComponent<Animation>();
                row.gameObject.SetActive(false);
                return row;
            }).ToArray();

            var launcher = GameScene.Child(canvas, "OnlineGameLauncher").AddComponent<OnlineGameLauncher>();
            launcher.NetworkManager.playerPrefab = NetworkPlayerPrefab.Build();
            return launcher;
        }
    }
}
