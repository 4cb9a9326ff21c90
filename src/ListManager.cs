/*
 * Holds the ranking lists: the guild lists (filled by GuildManager's replies) and the request for
 * a challenge mode's or the world boss's ranking. ApplyOpenUI remembers the asked-for list in
 * m_ListNextType and sends the request; the reply (NetLogic.Challenge.cs) hands the rows to
 * CopyManager or WorldBossManager. A list with rows becomes m_ListType and its screen callback
 * runs; an empty one shows the "NoListPlayer" tip.
 */
using System.Collections.Generic;

public class ListManager
{
    public delegate void voidDelegate();

    private static ListManager mInstance;

    public static ListManager MyListManager
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new ListManager();
            }
            return mInstance;
        }
    }

    public voidDelegate onUpdateGuild;
    public voidDelegate onUpdateGuildMember;

    /// <summary>The list shown now.</summary>
    public ListType m_ListType = ListType.List_None;
    /// <summary>The list asked for, shown once its rows arrive.</summary>
    public ListType m_ListNextType = ListType.List_None;
    public int m_ListPage;

    public List<Lite.Manager.GuildInfo> m_GuildInfo = new List<Lite.Manager.GuildInfo>();
    public List<Lite.Guild.RoleRankInfo> m_RoleRankInfo = new List<Lite.Guild.RoleRankInfo>();

    public void ApplyOpenUI(ListType type)
    {
        if (Game.Instance.NetWorkOk())
        {
            m_ListNextType = type;
            m_ListPage = 0;
            NetLogic.Instance.GetRankList((byte)type, m_ListPage);
            if (GlobalTools.Instance.onShaLou != null)
            {
                GlobalTools.Instance.onShaLou(true);
            }
        }
    }
}
