/*
 * Holds the state of the recharge gifts that the main screen's pay buttons show: the first-pay
 * gift's state, whether the pay button glows (a pay gift can be taken) and whether the pay-gift
 * ("HaoLi") button shows. The server pushes them (PAY_GIFT_STATE, NetLogic.Main.cs); the handler
 * fills the fields and queues PayGift_FirstPay or PayGift_Refresh, raised here as
 * onUpdateFirstPayState or onUpdatePayGift.
 */
public class PayGiftManager
{
    public delegate void voidDelegate();

    private static PayGiftManager mInstance;

    public static PayGiftManager MyPayGiftManager
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new PayGiftManager();
            }
            return mInstance;
        }
    }

    public PayGiftManager()
    {
        Game.Instance.onGameEvent += OnGameEventHandler;
    }

    public voidDelegate onUpdateFirstPayState;
    public voidDelegate onUpdatePayGift;

    /// <summary>The first-pay gift: not paid yet, paid and claimable, or taken.</summary>
    public GiftStatus m_FirstPayState = GiftStatus.Gift_None;
    /// <summary>Whether a pay gift can be taken: the pay button glows.</summary>
    public bool m_bShine;
    /// <summary>Whether the pay-gift offer is on: its button shows.</summary>
    public bool m_bshow;

    void OnGameEventHandler(GameEventArgs args)
    {
        switch (args.Type)
        {
            case GameETypes.PayGift_FirstPay:
                if (onUpdateFirstPayState != null)
                {
                    onUpdateFirstPayState();
                }
                break;
            case GameETypes.PayGift_Refresh:
                if (onUpdatePayGift != null)
                {
                    onUpdatePayGift();
                }
                break;
        }
    }
}
