using UnityStandIn;

namespace Host
{
    // Does the Unity player's part at start: builds the game's assets, registers the two scenes and loads
    // the first one.
    public static class GameHost
    {
        public static void Start()
        {
            Engine.Reset();
            Build.ResetArt();
            GameData data = GameData.Create();
            Engine.RegisterScene("MainMenu", () => new MainMenuScene(data).Build());
            Engine.RegisterScene("GameScene", () => new GameScene(data).Build());
            Engine.LoadScene("MainMenu");
        }
    }
}
