/*
 * Item slot that shows a tooltip on single click for a static item shared by all instances; the
 * item can be set from outside but only read through observedItem.
 */
using UnityEngine;

public class UIOrangeLUResult : UIStorageSlot
{
	private static InvGameItem m_Item;
	public static InvGameItem Item
	{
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
