using UnityEngine.SceneManagement;

/// <summary>
/// The game's scene changes. Stages go through the loading screen: LevelToLoad names the stage,
/// and CheckIfLoaded in the stage sets StageLoaded once it is up.
/// </summary>
public static class SceneController
{
    public static string LevelToLoad;

    const string MapScreen = "[MainMenu]";
    const string LoadingScreen = "[LoadingScreen]";

    public static void LoadSceneViaName(string name)
    {
        SceneManager.LoadScene(name);
    }

    public static void LoadMapScreen()
    {
        SceneManager.LoadScene(MapScreen);
    }

    public static void LoadStageLoading(string stageName)
    {
        LevelToLoad = stageName;
        LoadingScreenControl.StageLoaded = false;
        SceneManager.LoadScene(LoadingScreen);
        SceneManager.LoadSceneAsync(LevelToLoad);
    }
}
