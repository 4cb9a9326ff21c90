/*
 * The guild war's castles: the castle list (m_Castles by id), the castle picked in the list
 * (CastleID), the defenders of the player's castle (m_GuardianInfo), whether it is war time
 * (ReachWarTime), the castle war's state (CastleStatus) and the castle gift's state (giftstatus).
 * GuildManager fills them from the castle replies and calls the two handlers, which the guild
 * activity screen sets, when the defenders or the opponents change.
 */
using System.Collections.Generic;

public class GuildPKManager
{
    public delegate void VoidDelegate();

    private static GuildPKManager mInstance;

    public static GuildPKManager MyManager
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new GuildPKManager();
            }
            return mInstance;
        }
    }

    public Dictionary<int, GuildCastle> m_Castles = new Dictionary<int, GuildCastle>();
    public List<PKPlayerInfo> m_GuardianInfo = new List<PKPlayerInfo>();

    public int CastleID = -1;
    public int CastleStatus;
    public bool ReachWarTime;
    public byte giftstatus;

    public VoidDelegate DefenderStateChangedHandler;
    public VoidDelegate OnFightOpponentHandler;

    /// <summary>Asks for the castle list; the reply opens the war tab of the activity screen.</summary>
    public void ApplyOpenGuildCastleUI()
    {
        if (Game.Instance.NetWorkOk())
        {
            NetLogic.Instance.GetGuildCastleList();
            if (GlobalTools.Instance.onShaLou != null)
                GlobalTools.Instance.onShaLou.Invoke(true);
        }
    }
}
