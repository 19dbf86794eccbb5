using StandIn;

namespace Example
{
    /// <summary>
    /// Builds each scene's objects in code, as the scene files would hold them in Unity.
    /// </summary>
    public static class Scenes
    {
        public static void Register()
        {
            Host.RegisterScene("Splash", SplashScene.Build);
            Host.RegisterScene("Game", GameScene.Build);
            Host.RegisterScene("MainMenu", MainMenuScene.Build);
            Host.RegisterScene("TestGame", TestGameScene.Build);
        }
    }
}
