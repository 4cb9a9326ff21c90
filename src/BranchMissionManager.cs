/*
 * The branch missions (the main screen's action button): how many are completed and waiting for
 * their reward and how many are in progress. ApplyOpenBranchMissionUI asks the server for them;
 * the reply (NetLogic.Main.cs) sets the counts and queues BranchMission_OpenUI, raised here as
 * onOpenBranchMissionUI. The server's BRANCH_MISSION_STATE push sets the counts and queues
 * BranchMission_Refresh, raised as onCompleteBranceMission.
 */
public class BranchMissionManager
{
    public delegate void voidDelegate();

    private static BranchMissionManager mInstance;

    public static BranchMissionManager MyManager
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new BranchMissionManager();
            }
            return mInstance;
        }
    }

    public BranchMissionManager()
    {
        Game.Instance.onGameEvent += OnGameEventHandler;
    }

    public voidDelegate onCompleteBranceMission;
    public voidDelegate onOpenBranchMissionUI;

    public int m_nCompletedMission;
    public int m_nDoingMission;

    /// <summary>Asks for the branch missions (hourglass until the reply opens their screen).</summary>
    public void ApplyOpenBranchMissionUI()
    {
        if (Game.Instance.NetWorkOk())
        {
            if (GlobalTools.Instance.onShaLou != null)
            {
                GlobalTools.Instance.onShaLou(true);
            }
            NetLogic.Instance.OpenBranchMissionUI();
        }
    }

    void OnGameEventHandler(GameEventArgs args)
    {
        switch (args.Type)
        {
            case GameETypes.BranchMission_OpenUI:
                if (onOpenBranchMissionUI != null)
                {
                    onOpenBranchMissionUI();
                }
                break;
            case GameETypes.BranchMission_Refresh:
                if (onCompleteBranceMission != null)
                {
                    onCompleteBranceMission();
                }
                break;
        }
    }
}
