using UnityEngine;

namespace Example
{
    /// <summary>
    /// The "MainMenu" scene; later issues fill it.
    /// </summary>
    public static class MainMenuScene
    {
        public static void Build()
        {
            var canvas = new GameObject("Canvas");
            OnlineMenu.Build(canvas.AddComponent<Canvas>());
            ShellMenu.Build(canvas);
            LeaderboardMenu.Build(canvas.transform);
        }
    }
}
