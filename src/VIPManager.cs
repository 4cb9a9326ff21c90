/*
 * The hero's VIP services on the main screen: buying stamina with gems (ClickAddGamePoint sends
 * BuyGamePoint; its reply in NetLogic.Main.cs sets the stamina and gems) and the VIP level gifts,
 * whose states the server pushes (VIP_GIFT_STATE) and whose claimable count the main screen's
 * VIP badge polls.
 */
public class VIPManager
{
    private static VIPManager mInstance;

    public static VIPManager MyVIPManager
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new VIPManager();
            }
            return mInstance;
        }
    }

    /// <summary>State of each VIP level's gift, by level; empty until the server sends them.</summary>
    public GiftStatus[] m_VipGift = new GiftStatus[0];

    /// <summary>Buys one portion of stamina with gems (hourglass until the reply).</summary>
    public void ClickAddGamePoint()
    {
        if (Game.Instance.NetWorkOk())
        {
            if (GlobalTools.Instance.onShaLou != null)
            {
                GlobalTools.Instance.onShaLou(true);
            }
            NetLogic.Instance.BuyGamePoint();
        }
    }

    /// <summary>How many VIP level gifts can be claimed now.</summary>
    public int GetVIPGiftCanGetNum()
    {
        int num = 0;
        foreach (GiftStatus status in m_VipGift)
        {
            if (status == GiftStatus.Gift_CanGet)
            {
                num++;
            }
        }
        return num;
    }
}
