/*
 * Holds the state of the main screen's daily gifts: whether the day's free stamina can be taken
 * (IsCanGetGP) and the state of the gem gift (nGemGiftGet), both pushed by the server (GIFT_STATE,
 * NetLogic.Main.cs), and reads gift boxes from GiftConfig for the screens that show their items.
 * Taking the stamina sends GetDayGamePoint; its reply queues Gift_GetGamePoint, raised here as
 * onCanGetGPReturn. The gem gift is claimed as the reward AWARD_TYPE_GEM_XIANGQUAN, whose reply
 * (Activity_RefreshActivity with that id) marks it taken.
 */
using System.Collections.Generic;

public class GiftManager
{
    public delegate void voidDelegate();
    public delegate void boolDelegate(bool r);

    private static GiftManager mInstance;

    public static GiftManager MyGiftManager
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new GiftManager();
            }
            return mInstance;
        }
    }

    public GiftManager()
    {
        Game.Instance.onGameEvent += OnGameEventHandler;
    }

    /// <summary>Raised with the outcome of a stamina claim, and when the stamina state changes.</summary>
    public boolDelegate onCanGetGPReturn;
    /// <summary>Raised when the gem gift's state changes.</summary>
    public voidDelegate OnRefreshGemGift;

    /// <summary>Whether the day's free stamina can be taken now.</summary>
    public bool IsCanGetGP;

    /// <summary>State of the gem gift: not reached, claimable, or taken.</summary>
    public GiftStatus nGemGiftGet = GiftStatus.Gift_None;

    /// <summary>The gem gift button shows until the gift is taken.</summary>
    public bool bGemGift
    {
        get { return nGemGiftGet != GiftStatus.Gift_Got; }
    }

    /// <summary>Takes the day's free stamina (hourglass until the reply).</summary>
    public void GetDayGamePoint()
    {
        if (Game.Instance.NetWorkOk())
        {
            if (GlobalTools.Instance.onShaLou != null)
            {
                GlobalTools.Instance.onShaLou(true);
            }
            NetLogic.Instance.GetDayGamePoint();
        }
    }

    /// <summary>The items of a gift box, as new items of the box's counts; empty for an unknown box.</summary>
    public List<InvGameItem> GetItems(int nGiftID)
    {
        List<InvGameItem> items = new List<InvGameItem>();
        GiftConfig gift;
        if (GiftConfig.dic.TryGetValue(nGiftID, out gift))
        {
            for (int i = 0; i < gift.ItemID.Length; i++)
            {
                int num = i < gift.ItemNum.Length ? gift.ItemNum[i] : 1;
                InvGameItem item = InvGameItem.createNewItem(gift.ItemID[i], num);
                if (item != null)
                {
                    items.Add(item);
                }
            }
        }
        return items;
    }

    /// <summary>How many items (bag slots) a gift box holds; 0 for an unknown box.</summary>
    public int GetItemNum(int nGiftID)
    {
        GiftConfig gift;
        if (GiftConfig.dic.TryGetValue(nGiftID, out gift))
        {
            return gift.ItemID.Length;
        }
        return 0;
    }

    /// <summary>The name key of a gift box; empty for an unknown box.</summary>
    public string GetGiftBoxNameKey(int nGiftID)
    {
        GiftConfig gift;
        if (GiftConfig.dic.TryGetValue(nGiftID, out gift))
        {
            return gift.NameKey;
        }
        return string.Empty;
    }

    /// <summary>The description key of a gift box; empty for an unknown box.</summary>
    public string GetGiftDesc(int nGiftID)
    {
        GiftConfig gift;
        if (GiftConfig.dic.TryGetValue(nGiftID, out gift))
        {
            return gift.Desc;
        }
        return string.Empty;
    }

    void OnGameEventHandler(GameEventArgs args)
    {
        switch (args.Type)
        {
            case GameETypes.Gift_Refresh:
                if (onCanGetGPReturn != null)
                {
                    onCanGetGPReturn(IsCanGetGP);
                }
                if (OnRefreshGemGift != null)
                {
                    OnRefreshGemGift();
                }
                break;
            case GameETypes.Gift_GetGamePoint:
                if (onCanGetGPReturn != null)
                {
                    onCanGetGPReturn((bool)args.args[0]);
                }
                break;
            case GameETypes.Activity_RefreshActivity:
                // The gem gift's claim is answered as the reward of its fixed id.
                if (args.args != null && args.args.Length > 0 && args.args[0] is int
                    && (int)args.args[0] == (int)GlobalController._TabActiveAwardType.AWARD_TYPE_GEM_XIANGQUAN)
                {
                    nGemGiftGet = GiftStatus.Gift_Got;
                    if (OnRefreshGemGift != null)
                    {
                        OnRefreshGemGift();
                    }
                }
                break;
        }
    }
}
