/*
 * The daily sign-in: the days signed this month and the state of today's sign-in gift.
 * ApplyOpenDailyRegisterUI (the anniversary sign-in activity) asks the server for them;
 * ApplyGetGift signs one day (the renewal dialog, SetCountFrame, sends one per day renewed). The
 * replies fill the state and queue DailyRegister_Refresh, on which onRefreshUI is raised for the
 * sign-in screen.
 */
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

    void OnGameEventHandler(GameEventArgs args)
    {
        if (args.Type == GameETypes.DailyRegister_Refresh && onRefreshUI != null)
        {
            onRefreshUI();
        }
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
