/*
 * One socket of an item in the socket screen: the gem set in socket slot of equip (insertItem,
 * null for an empty socket). A click shows the gem's tooltip.
 */
using UnityEngine;

public class UIDimandSlot : UIItemSlot
{
    public InvGameItem insertItem;
    public InvGameItem equip;
    public int slot;

    protected override InvGameItem observedItem
    {
        get { return insertItem; }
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
        if (insertItem != null && ToolTipManager.instance != null)
        {
            ToolTipManager.instance.ShowToolTip(m_pos, false, false, insertItem, null, null);
        }
    }
}
