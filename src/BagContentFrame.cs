/*
 * Shows what a gift holds, or the items a draw has won, as a title and a row of item slots. Set
 * fills it from an activity's gift tier or from a list of items; slots beyond the items are
 * emptied. Close and the back key close the screen and show the one it was opened over.
 */
using System.Collections.Generic;
using UnityEngine;

public class BagContentFrame : IFrame
{
    public UIEventListener btn_close;
    public UILabel lb_Title;
    public UIBagContentSlot[] slots;

    /// <summary>
    /// 0 shows the contents of a gift, 1 the items just won.
    /// </summary>
    public int m_nType;

    public override void OnLoad()
    {
        base.OnLoad();
        CloseBy(btn_close);
    }

    /// <summary>
    /// Shows the items of gift tier index of the activity, titled with the gift's name.
    /// </summary>
    public void Set(SingleActivity ac, int index)
    {
        int giftID;
        List<InvGameItem> items = ac.GetGiftItem(index, out giftID);
        Set(items, Localization.Localize(ac.GetGiftName(index)), 0);
    }

    /// <summary>
    /// Shows the items; a null title gives the title of the type (gift contents or items won).
    /// </summary>
    public void Set(List<InvGameItem> items, string title = null, int type = 0)
    {
        m_nType = type;
        lb_Title.text = title != null ? title : Localization.Localize(type == 1 ? "BagContentWon" : "BagContentTitle");
        int i = 0;
        for (; items != null && i < items.Count && i < slots.Length; i++)
        {
            slots[i].contentItem = items[i];
        }
        for (; i < slots.Length; i++)
        {
            slots[i].contentItem = null;
        }
    }
}
