/*
 * Read-only pet-skill slot that shows the skill at index slot from whichever inspection frame is
 * active. The target frame takes priority over the other-pet frame. It labels the skill's level,
 * shows a tooltip on single click, and accepts no items.
 */
using UnityEngine;

public class UIOtherPetSkillSlot : UIItemSlot 
{
    public int slot;

    public UILabel lb_Name;

    public UILabel lb_Level;

    protected override void Start()
    {
        base.Start();
    }

    void OnEnable()
    {

    }

    public override int GetSlotType()
    {
        return (int)SlotType.SLOT_PET_SKILL;
    }

    /// <summary>
    /// Called by the base slot and used here to refresh the level label as a side effect; the slot
    /// never reports itself locked.
    /// </summary>
    public override bool IsLock()
    {
        if(null != lb_Level)
        {
            if (observedItem != null)
            {
                // For example, a skill at level 3 shows the localized "Lv" followed by ".3".
                lb_Level.text = Localization.Localize("Lv") + "." + observedItem.mPetSkill.m_nLevel;
            }
            else
            {
                lb_Level.text = string.Empty;
            }
        }
        return false;
    }

    public override bool IsCanDrop()
    {
        return true;
    }
    
    protected override bool IsColorMask()
    {
        return false;
    }
    
    protected override InvGameItem observedItem
    {
        get
        {
			// When neither frame is active the slot is empty, which also blanks the level label.
			IFrame iTargetFrame = CommonUIManager.Instance.GetFrame(ID_FRAME.ID_TARGET_FRAME);  
            IFrame iPetFrame = CommonUIManager.Instance.GetFrame(ID_FRAME.ID_OTHER_PET_INFO_FRAME);

			if(null != iTargetFrame && iTargetFrame.bActive)
			{
                return TargetFrame.PetSkills[slot];
			}

            if (null != iPetFrame && iPetFrame.bActive)
            {
                return OtherPetInfoFrame.PetSkills[slot];
            }

            return null;
        }
    }
    
    protected override InvGameItem Replace(InvGameItem item, bool drag)
    {
		// Returning null means nothing is ever placed into this slot.
		return null;
	}

	protected override bool IsUpdate()
	{
		return true;
	}

	protected override void OnSingleClick ()
	{
		IFrame iTargetFrame = CommonUIManager.Instance.GetFrame(ID_FRAME.ID_TARGET_FRAME);  	
		IFrame iOtherPetFrame = CommonUIManager.Instance.GetFrame(ID_FRAME.ID_OTHER_PET_INFO_FRAME);
		
		if (( null != iTargetFrame && iTargetFrame.bActive) || (null != iOtherPetFrame && iOtherPetFrame.bActive))
		{
            if (observedItem == null) return;

			ToolTipManager.instance.ShowToolTip(m_pos, false, false, observedItem, null, null, true, false);
		}

	}
	
	protected override void OnDoublecClick(){}

} 
