/*
 * Loads scenes for the screens that change level.
 */
using UnityEngine;

public class BundlesController
{
    public static BundlesController m_Instance = new BundlesController();

    public void LoadLevel(string levelName)
    {
        Application.LoadLevel(levelName);
    }
}
