/*
 * Keeps the screen that a guild store purchase was started from (m_mf), so that the buy screen
 * can be placed beside it. One shared instance (my), made on first use when none is in the scene.
 */
using UnityEngine;

public class GuildStoreBuyOffsetControl : MonoBehaviour
{
    private static GuildStoreBuyOffsetControl s_My;

    [System.NonSerialized]
    public GuildStoreFrame m_mf;

    public static GuildStoreBuyOffsetControl my
    {
        get
        {
            if (s_My == null)
            {
                s_My = new GameObject("GuildStoreBuyOffsetControl").AddComponent<GuildStoreBuyOffsetControl>();
            }
            return s_My;
        }
    }

    void Awake()
    {
        s_My = this;
    }
}
