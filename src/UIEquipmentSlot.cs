/*
 * A slot of the hero's worn equipment: it shows the item worn in its slot, while its frame (when
 * it has one) is open. When the worn item changes it redraws, lets the frame play its equip effect
 * once after ShowEquiped was set, and raises OnSlotChange. A drop wears the dropped item through
 * equipment; a click shows the item's tooltip, or on the socket screen shows the item's sockets.
 */
using UnityEngine;

public class UIEquipmentSlot : UIItemSlot
{
    public delegate void VoidDelegate();

    public InvEquipment equipment;
    public ItemBase.Slot slot;
    public IFrame equipFrame;
    public VoidDelegate OnSlotChange;
    /// <summary>Set before wearing an item so that the next change plays the frame's effect.</summary>
    public static bool ShowEquiped = false;

    protected override InvGameItem observedItem
    {
        get
        {
            int index = (int)slot - 1;
            InvGameItem[] equipments = Hero.MyHero.myRoleData.Equipments;
            if (index < 0 || index >= equipments.Length)
            {
                return null;
            }
            return equipments[index];
        }
    }

    protected override InvGameItem Replace(InvGameItem item, bool drag)
    {
        return equipment != null ? equipment.Replace(slot, item) : item;
    }

    public override bool IsCanDrop()
    {
        if (mDraggedItem == null || !mDraggedItem.IsEquipment() || equipment == null)
        {
            return false;
        }
        return equipment.TestTargetToWear(mDraggedItem);
    }

    protected override bool IsUpdate()
    {
        return equipFrame == null ? true : equipFrame.bActive;
    }

    protected override void UpdateItem()
    {
        InvGameItem item = observedItem;
        if (mItem == item)
        {
            return;
        }
        if (item != null && ShowEquiped)
        {
            if (null != equipFrame)
                equipFrame.ShowEffect(transform.position);
            ShowEquiped = false;
        }
        base.UpdateItem();
        if (OnSlotChange != null)
        {
            OnSlotChange();
        }
    }

    protected override void OnSingleClick()
    {
        // On the socket screen a slot chooses the worn item whose sockets it shows.
        FashionInsetFrame inset = equipFrame as FashionInsetFrame;
        if (inset != null)
        {
            inset.ShowInsert(slot);
            return;
        }
        if (observedItem != null && ToolTipManager.instance != null)
        {
            ToolTipManager.instance.ShowToolTip(m_pos, false, false, observedItem, null, null);
        }
    }
}
