/*
 * The hero's month card: whether one is bought, whether today's reward can be claimed and how
 * many days are left, as the server pushes them (MONTH_CARD_STATE, NetLogic.Main.cs).
 * ApplyObtainCard claims today's reward; its reply updates the state. OnOpenMonthCards, which the
 * main screen's month-card button calls, opens the month card screen.
 */
public class MonthCardManager
{
    public delegate void voidDelegate();

    private static MonthCardManager mInstance;

    public static MonthCardManager Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new MonthCardManager();
            }
            return mInstance;
        }
    }

    public MonthCardManager()
    {
        OnOpenMonthCards = OpenMonthCardFrame;
    }

    public voidDelegate OnOpenMonthCards;

    public bool isbuycard;
    public bool iscanobtaincards;
    /// <summary>Days of the card left (the screen's bar shows them out of 30).</summary>
    public int leftcards;

    void OpenMonthCardFrame()
    {
        CommonUIManager.Instance.ShowUI(ID_FRAME.ID_MONTH_CARD_FRAME, null, false);
    }

    /// <summary>
    /// Claims today's month-card reward (hourglass until the reply); the server refuses a claim
    /// without a card or already made.
    /// </summary>
    public void ApplyObtainCard()
    {
        if (Game.Instance.NetWorkOk())
        {
            if (GlobalTools.Instance.onShaLou != null)
            {
                GlobalTools.Instance.onShaLou(true);
            }
            NetLogic.Instance.ObtainMonthCard();
        }
    }
}
