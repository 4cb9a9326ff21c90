/*
 * Loads the game's prefabs by name and kind for its callers: AddRequest loads
 * Resources/<kind>/<name> and hands the asset (null when missing) with the caller's parameter to
 * the callback, which runs before AddRequest returns. A kept asset stays in the manager's cache
 * for later requests.
 */
using System.Collections.Generic;
using UnityEngine;

public class ResourceManager
{
    public delegate void LoadedCallback(Object asset, object param);

    private static ResourceManager s_MyResMgr;

    public static ResourceManager MyResMgr
    {
        get
        {
            if (s_MyResMgr == null)
            {
                s_MyResMgr = new ResourceManager();
            }
            return s_MyResMgr;
        }
    }

    private Dictionary<string, Object> m_Kept = new Dictionary<string, Object>();

    /// <param name="bKeep">Keep the asset cached for later requests.</param>
    /// <param name="bAsync">Load in the background; the asset loads at once either way.</param>
    public void AddRequest(string name, string kind, LoadedCallback callback, object param, bool bKeep, bool bAsync)
    {
        string path = string.IsNullOrEmpty(kind) ? name : kind + "/" + name;
        Object asset;
        if (!m_Kept.TryGetValue(path, out asset) || asset == null)
        {
            // A font is a prefab that carries its UIFont.
            asset = kind == "Font" ? ((UIFont)Resources.Load(path, typeof(UIFont))).gameObject : Resources.Load(path);
            if (bKeep && asset != null)
            {
                m_Kept[path] = asset;
            }
        }
        if (callback != null)
        {
            callback(asset, param);
        }
    }
}
