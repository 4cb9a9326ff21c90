/*
 * A slot that shows one given item (RItem), e.g. a chest's content; a click shows its tooltip.
 */
using UnityEngine;

public class UIRechargerSlot : UIItemSlot
{
    private InvGameItem mRItem;

    public InvGameItem RItem
    {
        get { return mRItem; }
        set { mRItem = value; }
    }

    protected override InvGameItem observedItem
    {
        get { return mRItem; }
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
        if (mRItem != null && ToolTipManager.instance != null)
        {
            ToolTipManager.instance.ShowToolTip(m_pos, false, false, mRItem, null, null);
        }
    }
}
