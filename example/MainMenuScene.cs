namespace Example
{
    /// <summary>
    /// The "MainMenu" scene; later issues fill it.
    /// </summary>
    public static class MainMenuScene
    {
        public static void Build()
        {
            var canvas = new UnityEngine.GameObject("Canvas").AddComponent<UnityEngine.Canvas>();
            OnlineMenu.Build(canvas);
            ClanMenu.Build(canvas);
        }
    }
}
