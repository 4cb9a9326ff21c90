/*
 * The hero's exchanges with the game: the treasure (diamond machine) event, the praise prompt,
 * the day's gold exchanges and the login gift, which the server pushes (EXCHANGE_STATE); the
 * invite codes and the phone binding of the invite screens (INVITE_INFO push and the replies to
 * ApplyUseOtherKey, ApplyPublish and ApplyUsePhoneNum); and the prompts shown when gems or gold
 * run short. The handlers in NetLogic.Main.cs fill the fields and queue the Exchange_* events,
 * raised here as this manager's callbacks.
 */

public class ExchangeManager
{
    public delegate void voidDelegate();

    private static ExchangeManager mInstance;

    public static ExchangeManager MyExchangeManager
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new ExchangeManager();
            }
            return mInstance;
        }
    }

    public ExchangeManager()
    {
        Game.Instance.onGameEvent += OnGameEventHandler;
    }

    public voidDelegate onFirstExchange;
    public voidDelegate onGetLoginGift;
    public voidDelegate onTreasureOpenOrNot;
    public voidDelegate onRefreshInviteUI;

    /// <summary>Whether the treasure event is on, and its seconds left.</summary>
    public bool m_bTreasureGodOpen;
    public int m_nTreasurLeftTime;
    /// <summary>Set when the server asks for the player's rating: the comment screen opens in the city.</summary>
    public bool m_bShowPraiseUI;

    /// <summary>The hero's own invite code.</summary>
    public string InviteCode = string.Empty;
    /// <summary>State of the reward for having been invited.</summary>
    public GiftStatus m_BeInviteGift = GiftStatus.Gift_None;
    /// <summary>Nonzero once a friend's code was used; useKey is that code.</summary>
    public int wardstatus;
    public string useKey = string.Empty;
    /// <summary>The bound phone number, empty while none.</summary>
    public string phone = string.Empty;
    /// <summary>Friends invited by phone, per reward tier of the phone screen.</summary>
    public int[] m_nMobileInPlayer = new int[12];

    /// <summary>Publishes the hero's invite code; a success starts the hourly wait (PublishTime).</summary>
    public void ApplyPublish()
    {
        if (Game.Instance.NetWorkOk())
        {
            NetLogic.Instance.PublishInvite();
        }
    }

    /// <summary>Uses a friend's invite code.</summary>
    public void ApplyUseOtherKey(string key)
    {
        if (Game.Instance.NetWorkOk())
        {
            NetLogic.Instance.UseInviteKey(key.Trim().ToUpper(), 0, 0);
        }
    }

    /// <summary>The same request without a code: claims the reward of the code already used.</summary>
    public void ApplyUseOtherKey(int type, int index)
    {
        if (Game.Instance.NetWorkOk())
        {
            NetLogic.Instance.UseInviteKey(string.Empty, type, index);
        }
    }

    /// <summary>Binds a phone number for the phone invites.</summary>
    public void ApplyUsePhoneNum(string num)
    {
        if (Game.Instance.NetWorkOk())
        {
            NetLogic.Instance.BindPhone(num);
        }
    }

    /// <summary>Too few gems: a dialog offers the payment screen.</summary>
    public void OnGemLack()
    {
        MessageBox.Show("tip", "GemLack", null, null, OnGoPayment, null, true, MessageBox.MESSAGE_BOX_TYPE.OK_CANEL);
    }

    /// <summary>Too little gold: a dialog offers the gold exchange screen.</summary>
    public void OnGoldLack()
    {
        MessageBox.Show("tip", "GoldLack", null, null, OnGoExchange, null, true, MessageBox.MESSAGE_BOX_TYPE.OK_CANEL);
    }

    void OnGoPayment(object[] args)
    {
        CommonUIManager.Instance.ShowUI(ID_FRAME.ID_PAYMENT_FRAME);
    }

    void OnGoExchange(object[] args)
    {
        CommonUIManager.Instance.ShowUI(ID_FRAME.ID_EXCHAGE_FRAME);
    }

    void OnGameEventHandler(GameEventArgs args)
    {
        switch (args.Type)
        {
            case GameETypes.Exchange_Treasure:
                if (onTreasureOpenOrNot != null)
                {
                    onTreasureOpenOrNot();
                }
                break;
            case GameETypes.Exchange_First:
                if (onFirstExchange != null)
                {
                    onFirstExchange();
                }
                break;
            case GameETypes.Exchange_LoginGift:
                if (onGetLoginGift != null)
                {
                    onGetLoginGift();
                }
                break;
            case GameETypes.Exchange_Invite:
                if (onRefreshInviteUI != null)
                {
                    onRefreshInviteUI();
                }
                if (GlobalTools.Instance.onRefreshInivteCode != null)
                {
                    GlobalTools.Instance.onRefreshInivteCode();
                }
                break;
            case GameETypes.Exchange_Phone:
                if (GlobalTools.Instance.onRefreshPhoneFrame != null)
                {
                    GlobalTools.Instance.onRefreshPhoneFrame(phone);
                }
                break;
        }
    }
}
