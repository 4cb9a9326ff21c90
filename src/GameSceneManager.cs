/*
 * Scene changes of the game: s_LoadScene is set while a scene loads (NetworkController leaves the
 * queued server events queued meanwhile), and onEnterScene is raised once the new scene is in.
 */
public static class GameSceneManager
{
    public delegate void SceneDelegate();

    public static SceneDelegate onEnterScene;

    public static bool s_LoadScene;

    public static void LoadScene(string sceneName)
    {
        s_LoadScene = true;
        BundlesController.m_Instance.LoadLevel(sceneName);
        s_LoadScene = false;
        if (onEnterScene != null)
        {
            onEnterScene();
        }
    }
}
