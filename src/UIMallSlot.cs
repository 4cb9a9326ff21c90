/*
 * An item of the mall's chosen tab (MallManager's shown items, by index) with its price. A click
 * shows the item's tip with its price and the button that buys it.
 */
using UnityEngine;

public class UIMallSlot : UIItemSlot
{
    public int index;
    public UILabel lb_Cost;

    protected override InvGameItem observedItem
    {
        get
        {
            MallManager mall = MallManager.MyMallManager;
            return index < mall.m_CurrentPageItems.Count ? mall.m_CurrentPageItems[index] : null;
        }
    }

    protected override InvGameItem Replace(InvGameItem item, bool drag)
    {
        return item;
    }

    protected override bool CanDrag
    {
        get { return false; }
    }

    protected override void OnSingleClick()
    {
        if (observedItem != null && ToolTipManager.instance != null)
        {
            ToolTipManager.instance.ShowToolTip(m_pos, true, true, observedItem, new Callback[] { OnBuy }, new string[] { "Buy" }, true);
        }
    }

    void OnBuy()
    {
        MallManager.MyMallManager.BuyItem(index);
    }
}
