/*
 * A slot of a pack grid: by default it shows the hero's backpack item at index slot, and a drop
 * swaps the dropped item with the one there. Slots of other packs override observedItem.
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
}
