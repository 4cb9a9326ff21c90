/*
 * A feather slot of the wing screen: socket slot of the wing (socket set) or slot of the feather
 * pack. A socket the wing has not opened shows its lock. A click shows the feather's tip with the
 * button that puts it on (from the pack) or takes it off (from a socket): WingManager.Replace.
 */
using UnityEngine;

public class UIFeatherSlot : UIItemSlot
{
    public int slot;
    public bool socket;

    protected override InvGameItem observedItem
    {
        get
        {
            WingManager wm = WingManager.MyWingManager;
            if (!socket)
            {
                return wm.m_HeroFeatherPack.GetItemByIndex(slot);
            }
            InvGameItem[] equipped = wm.equippedFeathers;
            return equipped != null && slot < equipped.Length ? equipped[slot] : null;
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

    public override bool IsLock()
    {
        return socket && !WingManager.MyWingManager.IsSlotOpen(slot);
    }

    protected override void OnSingleClick()
    {
        if (observedItem != null && ToolTipManager.instance != null)
        {
            ToolTipManager.instance.ShowToolTip(m_pos, true, false, observedItem, new Callback[] { OnReplace }, new string[] { socket ? "UnEquip" : "Equip" });
        }
    }

    void OnReplace()
    {
        InvGameItem item = observedItem;
        if (item != null)
        {
            WingManager.MyWingManager.Replace(item, socket);
        }
    }
}
