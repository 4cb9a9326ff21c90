/*
 * The buyable chests of the exchange activity: ApplyBuyChest asks the server to sell the chest at
 * an index; its reply gives the tip "BuySucceed" or "BuyFailed".
 */
public class ExchangeActManager
{
    private static ExchangeActManager mInstance;

    public static ExchangeActManager MyManager
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new ExchangeActManager();
            }
            return mInstance;
        }
    }

    public void ApplyBuyChest(int index)
    {
        if (Game.Instance.NetWorkOk())
        {
            NetLogic.Instance.BuyChest(index);
            if (GlobalTools.Instance.onShaLou != null)
            {
                GlobalTools.Instance.onShaLou(true);
            }
        }
    }

    public void OnBuyChestReturn(int returnCode)
    {
        if (GlobalTools.Instance.onShaLou != null)
        {
            GlobalTools.Instance.onShaLou(false);
        }
        UIFontEffectManager.AddFontEffect(returnCode == 0 ? "BuySucceed" : "BuyFailed");
    }
}
