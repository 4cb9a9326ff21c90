/*
 * Upgrading (intensifying) an item: UpgradeItem asks the server, which takes the cost; its reply
 * raises the item's upgrade level and onUpgradeSuccess. An item at its cap gets the tip "MaxLevel".
 */
public class ItemUpgradeManager
{
    public delegate void VoidDelegate();

    private static ItemUpgradeManager mInstance;

    public static ItemUpgradeManager MyItemUpgradeManager
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new ItemUpgradeManager();
            }
            return mInstance;
        }
    }

    public VoidDelegate onUpgradeSuccess;

    private InvGameItem m_PendingItem;

    public void UpgradeItem(InvGameItem item)
    {
        if (item == null)
        {
            return;
        }
        if (item.UpgradeMax)
        {
            UIFontEffectManager.AddFontEffect("MaxLevel");
            return;
        }
        if (Game.Instance.NetWorkOk())
        {
            m_PendingItem = item;
            NetLogic.Instance.UpgradeItem(item.ItemUID);
            if (GlobalTools.Instance.onShaLou != null)
            {
                GlobalTools.Instance.onShaLou(true);
            }
        }
    }

    /// <summary>The server's answer to UpgradeItem: return code 0 raises the level.</summary>
    public void OnUpgradeReturn(int returnCode)
    {
        if (GlobalTools.Instance.onShaLou != null)
        {
            GlobalTools.Instance.onShaLou(false);
        }
        InvGameItem item = m_PendingItem;
        m_PendingItem = null;
        if (returnCode != 0 || item == null)
        {
            UIFontEffectManager.AddFontEffect("UpgradeFailed");
            return;
        }
        item.m_nItemUpgradeLevel = item.m_nItemUpgradeLevel + 1;
        Hero.MyHero.UpdateAttrData();
        if (onUpgradeSuccess != null)
        {
            onUpgradeSuccess();
        }
    }
}
