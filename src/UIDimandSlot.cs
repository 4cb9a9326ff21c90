/*
 * One socket of an item in the socket screen: the gem set in socket slot of equip (insertItem,
 * null for an empty socket). A socket not yet opened shows its lock, and a click opens it when the
 * hero has the items it takes (InvGameItem.ApplyAddSocket); an open socket's click shows its gem's
 * tooltip.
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

    public override bool IsLock()
    {
        return equip != null && equip.mSocketState != null && slot < equip.mSocketState.Length && equip.mSocketState[slot] < 0;
    }

    protected override void OnSingleClick()
    {
        if (IsLock())
        {
            if (equip.SocketItemInPack < equip.SocketItemNeedNum)
            {
                UIFontEffectManager.AddFontEffect("NotEnoughItem");
                return;
            }
            equip.ApplyAddSocket();
            return;
        }
        if (insertItem != null && ToolTipManager.instance != null)
        {
            ToolTipManager.instance.ShowToolTip(m_pos, false, false, insertItem, null, null);
        }
    }
}
