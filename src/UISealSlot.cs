/*
 * A slot of the hero's seal pack (RefreshManager.m_HeroSealPack, by index). A click shows its seal
 * on the seal slot screen.
 */
using UnityEngine;

public class UISealSlot : UIStorageSlot
{
    protected override InvGameItem observedItem
    {
        get { return RefreshManager.MyRefreshManager.m_HeroSealPack.GetItemByIndex(slot); }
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
        if (observedItem == null)
        {
            return;
        }
        ItemFuwenOpenFrame.Item = observedItem;
        CommonUIManager.Instance.ShowUI(ID_FRAME.ID_ITEM_FUWEN_OPEN_FRAME, null, false);
    }
}
