// Registers the scenes that MainScene.cs and GameLevel.cs build.
public static partial class Scenes
{
    public static void Register()
    {
        MainScene();
        GameScene();
    }

    static partial void MainScene();
    static partial void GameScene();
}
