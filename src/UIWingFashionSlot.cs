/*
 * Shows the hero's wing fashion item in an inventory slot while the fashion avatar frame is open
 * or an equipment is assigned. Each time IsUpdate allows it, UpdateItem compares observedItem with
 * the cached mItem, and only on a change does it refresh the count label, quality mask and icon
 * and fire OnSlotChange. It can also play the equip effect once, through the static ShowEquiped
 * flag. Clicks act only while the fashion armoire frame is active, and both click paths unequip
 * through FashionManager.ApplyEquipFashion with false.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Examples/UI Equipment Slot")]
public class UIWingFashionSlot : UIItemSlot
{
    public delegate void VoidDelegate();
    public InvEquipment equipment;
    public ItemBase.Slot slot;
    public IFrame equipFrame;
    public VoidDelegate OnSlotChange;
    /// <summary>
    /// Static, so all slots share it. The first slot whose item changes to a non-null item resets
    /// it to false, whether or not that slot has an equipFrame, so the effect plays at most once
    /// per set.
    /// </summary>
    public static bool ShowEquiped = false;


    /// <summary>
    /// Both non-null paths return the same wing fashion. The result is null only when the avatar
    /// frame is missing or inactive and equipment is null.
    /// </summary>
    protected override InvGameItem observedItem
    {
        get
        {
            IFrame byefull_Frame = CommonUIManager.Instance.GetFrame(ID_FRAME.ID_FASHION_AVATAR_FRAME);
            if (null != byefull_Frame && byefull_Frame.bActive)
            {

                return Hero.MyHero.myRoleData.wingFashion;

            }

            if(equipment != null)
                 return Hero.MyHero.myRoleData.wingFashion;

            return  null;

        }
    }

    public override int GetSlotType()
    {
        return 2;
    }
    public override bool IsLock()
    {
        return false;
    }

    /// <summary>
    /// If the current wing item's base type is not 20, the global show-fashion flag is cleared
    /// before the swap. Without an equipment, the offered item is handed back unchanged.
    /// </summary>
    protected override InvGameItem Replace(InvGameItem item, bool drag)
    {
        if (observedItem != null && (int)observedItem.baseItem.type != 20)
        {
            FashionManager.m_bShowFashion = false;
        }

		return equipment != null ? equipment.Replace(slot, item) : item;
	}

    /// <summary>
    /// Null or non-equipment drags, and any drag on a slot without an equipment, are rejected
    /// before equipment.TestTargetToWear is asked.
    /// </summary>
    public override bool IsCanDrop()
    {
        if (mDraggedItem == null)   return false;
        else if (!mDraggedItem.IsEquipment()) return false;
        else if (equipment == null) return false;
        return equipment.TestTargetToWear(mDraggedItem);
    }

    /// <summary>
    /// Does nothing on an empty slot, or when the armoire frame is missing, is of another type, or
    /// is hidden.
    /// </summary>
    protected override void OnDoublecClick()
    {
        if (mItem == null)
        {
            return;
        }

        IFrame frame = CommonUIManager.Instance.GetFrame(ID_FRAME.ID_FASHION_ARMOIRE_FRAME);
        FashionArmoireFrame equip = frame as FashionArmoireFrame;

        if (null != equip && equip.bActive)
        {
            if (observedItem != null)
            {
                FashionManager.MyFashionManager.ApplyEquipFashion(observedItem, false);
            }
  
            return;
        }

    }

    protected override void OnSingleClick()
    {
        IFrame frame = CommonUIManager.Instance.GetFrame(ID_FRAME.ID_FASHION_ARMOIRE_FRAME);
        FashionArmoireFrame equip = frame as FashionArmoireFrame;

        if (observedItem == null)
        {
            return;
        }

        if (null != equip && equip.bActive)
        {
            if (observedItem != null && observedItem.m_bActive)
            {
                // An active item gets the tooltip when its end year is past 3000 or when it is
                // flagged unexpired. Both branches show the same tooltip, with one UnEquip button
                // wired to OnUnEquipFashion.
                if (observedItem.m_EndTime.Value.Year > 3000)
                {
                    ToolTipManager.instance.ShowToolTip(this.m_pos, true, false, observedItem, new Callback[1] { new Callback(this.OnUnEquipFashion) }, new string[1] { "UnEquip" }, true, false, false);
                }
                else if (observedItem.m_bUnexpired)
                {
                    ToolTipManager.instance.ShowToolTip(this.m_pos, true, false, observedItem, new Callback[1] { new Callback(this.OnUnEquipFashion) }, new string[1] { "UnEquip" }, true, false, false);
                }
            }
        }
    }


    void OnUnEquipFashion()
    {
        if (observedItem != null)
        {
            FashionManager.MyFashionManager.ApplyEquipFashion(observedItem, false);
        }
    }

	/// <summary>
	/// The dragged item goes into the slot named by its own base item, and the slot parameter is
	/// never read. Replace returns whatever comes off. If nothing does, the drag position and
	/// cursor are cleared; otherwise the returned item stays dragged.
	/// </summary>
	static public void EquipmentDrop(ref InvEquipment rEquipment,ItemBase.Slot slot = default(ItemBase.Slot))
    {
		if(mDraggedItem == null) return;
		Hero.PlaySound(204);
		//替换装备 可能会从身上去下来东西，或者交换装备
		ItemBase.Slot s = mDraggedItem.baseItem.slot;
		UTools.__LogInfo("current item slot is:" + mDraggedItem.baseItem.uid);
		mDraggedItem = rEquipment.Replace(s, mDraggedItem);

		if(mDraggedItem == null)
		{
			mDraggedItem = null;
			mDraggedItemOldPosition = null;
			UICursor.Clear();
		}
	}

    /// <summary>
    /// With no equipFrame assigned, the slot updates every time; otherwise it updates only while
    /// that frame is active.
    /// </summary>
    protected override bool IsUpdate()
    {
        return equipFrame == null ? true : equipFrame.bActive;
    }


    protected override void UpdateItem()
    {
        InvGameItem item = observedItem;
        if (mItem != item)
        {
            if (item != null && ShowEquiped)
            {
                if (null != equipFrame)
                    equipFrame.ShowEffect(transform.position);
                ShowEquiped = false;
            }

            mItem = item;

            ItemBase itemb = item != null ? item.baseItem : null;

            if (label != null)
            {
                // The count shows only above 1, so single items and an empty slot show empty text.
                if (item != null && item.m_ItemNum > 1)
                {
                    label.text = item.m_ItemNum.ToString();
                }
                else
                {
                    label.text = "";
                }
            }


            if (qualityMask != null)
            {
                if (item != null)
                {
                    string masksName = GetItemMaskName(item.ItemQuality);
                    // An empty mask name for the quality hides the mask rather than showing a
                    // blank sprite.
                    if (masksName != "")
                    {
                        qualityMask.enabled = true;
                        qualityMask.spriteName = masksName;
                    }
                    else
                    {
                        qualityMask.enabled = false;
                    }
                }
                else
                {
                    qualityMask.enabled = false;
                }
            }

            if (icon != null)
            {
                if (itemb == null)
                {
                    icon.enabled = false;
                }
                else
                {

                    // The atlas lookup runs only when the sprite name changes. OnIconLoaded later
                    // assigns the atlas it finds.
                    if (icon.spriteName != itemb.iconName)
                    {
                        icon.spriteName = itemb.iconName;
                        GameConfig.Instance.IconSet.FindAtlasBySpriteName(itemb.iconName, OnIconLoaded);
                    }
                    icon.enabled = true;
                    icon.MakePixelPerfect();
                    icon.transform.localPosition = this.iconOffset;
                }
            }

            if (OnSlotChange != null)
            {
                OnSlotChange();
            }
        }
    }
    /// <summary>
    /// Callback from FindAtlasBySpriteName: it sets the atlas before the sprite name, so the name
    /// is resolved against the new atlas.
    /// </summary>
    void OnIconLoaded(UIAtlas atlas, string szName)
    {
        icon.atlas = atlas;
        icon.spriteName = szName;
    }
};
