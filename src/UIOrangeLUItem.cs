/*
 * Item slot that only shows a tooltip for one item stored in a static field, so every instance of
 * this slot shows the same item. Double clicks do nothing.
 */
using UnityEngine;

public class UIOrangeLUItem : UIStorageSlot
{
	private static InvGameItem m_Item;
	public static InvGameItem Item
	{
		get{return m_Item;}
		set
		{
			m_Item = value;
		}
	}
    protected override InvGameItem observedItem
    {
        get
        {
            return m_Item;
        }
    }
    protected override void OnDoublecClick()
    {
    }
    protected override void OnSingleClick()
    {
        if (this.observedItem != null)
        {
            ToolTipManager.instance.ShowToolTip(m_pos, false, false, this.observedItem, null, null);
        }
    }

}
