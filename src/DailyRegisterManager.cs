/*
 * The daily sign-in: the days signed this month and the state of today's sign-in gift.
 * ApplyOpenDailyRegisterUI (the anniversary sign-in activity) asks the server for them, and its
 * answer opens the renewal dialog (SetCountFrame) for the days missed this month; ApplyGetGift
 * signs one day (the dialog sends one per day renewed). The replies fill the state and queue
 * DailyRegister_Refresh, on which onRefreshUI is raised for the sign-in screen.
 */
using LocalTimeAdjustment;
using UnityEngine;

public class DailyRegisterManager
{
    static DailyRegisterManager mInstance;

    public static DailyRegisterManager MyManager
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new DailyRegisterManager();
            }
            return mInstance;
        }
    }

    public delegate void VoidDelegate();

    /// <summary>
    /// Raised when the sign-in state has changed.
    /// </summary>
    public VoidDelegate onRefreshUI;

    /// <summary>
    /// Days signed this month.
    /// </summary>
    public int m_nSignDays;

    /// <summary>
    /// State of today's sign-in gift.
    /// </summary>
    public GiftStatus m_TodayGift = GiftStatus.Gift_None;

    DailyRegisterManager()
    {
        Game.Instance.onGameEvent += OnGameEventHandler;
    }

    /// <summary>Set while the sign-in state asked for by ApplyOpenDailyRegisterUI is awaited.</summary>
    private bool m_bOpenRenew;

    /// <summary>Days of this month, today included, that are not signed: the most a renewal signs.</summary>
    public int MissedDays
    {
        get
        {
            int days = Localtimeadjustment.Now.Day - m_nSignDays;
            return days > 0 ? days : 0;
        }
    }

    void OnGameEventHandler(GameEventArgs args)
    {
        if (args.Type != GameETypes.DailyRegister_Refresh)
        {
            return;
        }
        if (onRefreshUI != null)
        {
            onRefreshUI();
        }
        // The state asked for on opening the sign-in offers the renewal of the missed days.
        if (m_bOpenRenew && MissedDays > 0)
        {
            CommonUIManager.Instance.ShowUI(ID_FRAME.ID_SET_COUNT_FRAME);
            SetCountFrame frame = (SetCountFrame)CommonUIManager.Instance.GetFrame(ID_FRAME.ID_SET_COUNT_FRAME);
            frame.setMaxCount(MissedDays);
        }
        m_bOpenRenew = false;
    }

    /// <summary>
    /// Asks for the sign-in state, with the hourglass on until the reply.
    /// </summary>
    public void ApplyOpenDailyRegisterUI()
    {
        if (Game.Instance.NetWorkOk())
        {
            if (GlobalTools.Instance.onShaLou != null)
            {
                GlobalTools.Instance.onShaLou(true);
            }
            m_bOpenRenew = true;
            NetLogic.Instance.GetDailyRegisterInfo();
        }
    }

    /// <summary>
    /// Signs one day and claims its gift.
    /// </summary>
    public void ApplyGetGift()
    {
        if (Game.Instance.NetWorkOk())
        {
            NetLogic.Instance.GetDailyRegisterGift();
        }
    }

    /// <summary>
    /// Reply of either request: the days signed and today's gift state.
    /// </summary>
    public void OnDailyRegisterInfo(int signDays, GiftStatus today)
    {
        m_nSignDays = signDays;
        m_TodayGift = today;
        Game.Instance.AddNewEvent(GameETypes.DailyRegister_Refresh);
    }
}
