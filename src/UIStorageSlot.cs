/*
 * A slot of a pack grid: by default it shows the hero's backpack item at index slot, and a drop
 * swaps the dropped item with the one there. A click shows the item's tip with its comparison and
 * sell price, and for a skill book the button that uses it, for a fashion the one that puts it on.
 * Slots of other packs override observedItem.
 */
using UnityEngine;

public class UIStorageSlot : UIItemSlot
{
    public int slot;

    protected override InvGameItem observedItem
    {
        get { return Hero.MyHero.HeroBackpack.GetItemByIndex(slot); }
    }

    protected override InvGameItem Replace(InvGameItem item, bool drag)
    {
        HeroBasePack pack = Hero.MyHero.HeroBackpack;
        if (slot < 0 || slot >= pack.Items.Count)
        {
            return item;
        }
        InvGameItem prev = pack.Items[slot];
        pack.Items[slot] = item;
        return prev;
    }

    protected override void OnSingleClick()
    {
        InvGameItem item = observedItem;
        if (item == null || ToolTipManager.instance == null)
        {
            return;
        }
        bool book = item.baseItem.type == ItemConfig.ItemType_SkillBook;
        bool fashion = item.baseItem.type == ItemBase.Type.E_ITEM_FASHION;
        ToolTipManager.instance.ShowToolTip(m_pos, book || fashion, true, item, new Callback[] { fashion ? (Callback)OnEquipFashion : OnUse }, new string[] { fashion ? "Equip" : "Use" }, false, true);
    }

    void OnUse()
    {
        SkillManager.MySkill.ExchangeSkillBook(observedItem);
    }

    void OnEquipFashion()
    {
        FashionManager.MyFashionManager.ApplyEquipFashion(observedItem, true);
    }
}
