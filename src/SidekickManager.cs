/*
 * The sidekick picker used before a mine fight: the caller clears the choice (CleanSidekick),
 * sets onClickEnter to its own request, and opens the picker (ApplyOpenSidekickUIMine), which asks
 * the server for the sidekicks that can be taken along. The reply (NetLogic.Challenge.cs) fills
 * m_Sidekicks and opens the picker screen; its enter button calls ClickEnter, which runs
 * onClickEnter with the chosen sidekick kept in m_nChoosedSidekick.
 */
using System.Collections.Generic;

public class SidekickManager
{
    public delegate void voidDelegate();

    private static SidekickManager mInstance;

    public static SidekickManager MyManager
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new SidekickManager();
            }
            return mInstance;
        }
    }

    public SidekickManager()
    {
        Game.Instance.onGameEvent += OnGameEventHandler;
    }

    /// <summary>Run when the player confirms the picker.</summary>
    public voidDelegate onClickEnter;

    /// <summary>The sidekicks offered, as the server sent them.</summary>
    public List<RoleDataRaw> m_Sidekicks = new List<RoleDataRaw>();
    /// <summary>The chosen sidekick's role id, or -1 for none.</summary>
    public long m_nChoosedSidekick = -1;

    public void CleanSidekick()
    {
        m_Sidekicks.Clear();
        m_nChoosedSidekick = -1;
    }

    public void ApplyOpenSidekickUIMine()
    {
        if (Game.Instance.NetWorkOk())
        {
            NetLogic.Instance.GetSidekickList();
            if (GlobalTools.Instance.onShaLou != null)
            {
                GlobalTools.Instance.onShaLou(true);
            }
        }
    }

    /// <summary>The picker's enter: the chosen sidekick (-1 for none) goes along.</summary>
    public void ClickEnter(long sidekickID = -1)
    {
        m_nChoosedSidekick = sidekickID;
        CommonUIManager.Instance.HideTop();
        if (onClickEnter != null)
        {
            onClickEnter();
        }
    }

    private void OnGameEventHandler(GameEventArgs args)
    {
        if (args.Type == GameETypes.Sidekick_OpenUI)
        {
            if (GlobalTools.Instance.onShaLou != null)
            {
                GlobalTools.Instance.onShaLou(false);
            }
            CommonUIManager.Instance.ShowUI(ID_FRAME.ID_SIDEKICK_FRAME);
        }
    }
}
