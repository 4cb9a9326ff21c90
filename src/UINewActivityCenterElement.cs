/*
 * Shows one activity row in the activity centre list. RefreshSelf writes the date range, marks
 * rows that have a claimable gift and loads the icon. It also sets a flag so that the next
 * LateUpdate applies the name key once. OnSelectedSelf switches between the selected frame and the
 * plain frame.
 */
using System;
using UnityEngine;

public class UINewActivityCenterElement : MonoBehaviour
{
    public UISprite spr_Sub;
    public UILabel lb_time;
    public UISprite spr_Icon;
    public UILocalize lb_ActivityName;
    public UISprite sp_SelectedSide;
    public UISprite sp_GroundSide;
	public UIEventListener btn_Gift;
	
    public SingleActivity m_SingleActivity;

    bool bUpdateSelf;
    public int index;

    public void RefreshSelf()
    {
        if (m_SingleActivity == null)
        {
            return;
        }
        // Lets the next LateUpdate set the name key once instead of on every frame.
        bUpdateSelf = true;

        if (m_SingleActivity.m_BeginTime == null && m_SingleActivity.m_EndTime == null)
        {
            lb_time.text = Localization.Localize("ActionTimeYJ");
        }

        else
        {
            DateTime startTime = DateTime.Parse(m_SingleActivity.m_BeginTime.ToString());
            DateTime endTime = DateTime.Parse(m_SingleActivity.m_EndTime.ToString());
            // Dates use the same padded "MM.DD-MM.DD" form as the detail panel, such as
            // "03.05-04.12".
            lb_time.text = (startTime.Month < 10 ? "0" + startTime.Month.ToString() : startTime.Month.ToString()) + "." + (startTime.Day < 10 ? "0" + startTime.Day.ToString() : startTime.Day.ToString()) + "-" + (endTime.Month < 10 ? "0" + endTime.Month.ToString() : endTime.Month.ToString()) + "." + (endTime.Day < 10 ? "0" + endTime.Day.ToString() : endTime.Day.ToString());
        }
        
        CheckGiftBtn();

		string spriteName = m_SingleActivity.GetActivityIconName;
		// Only a changed icon is reloaded; the name is set now and the atlas arrives in
		// OnIconLoaded.
		if (spr_Icon.spriteName != spriteName)
		{
			spr_Icon.spriteName = spriteName;
			GameConfig.Instance.IconSet.FindAtlasBySpriteName(spriteName, OnIconLoaded);
		}
    }

    void LateUpdate()
    {
        if (!bUpdateSelf)
        {
            return;
        }
        bUpdateSelf = false;
        lb_ActivityName.Key = m_SingleActivity.GetName();
    }

    private void CheckGiftBtn()
    {
        // The gift button is always hidden and its handler cleared; claimable gifts are shown only
        // by spr_Sub.
        btn_Gift.gameObject.SetActive(false);
        btn_Gift.onClick = null;

        for (int i = 0; i < m_SingleActivity.m_GetGift.Length; i++)
        {
            if (GiftStatus.Gift_CanGet == m_SingleActivity.m_GetGift[i])
            {
                // A claimable gift adds a "1_" prefix to the object name and shows the marker;
                // otherwise the prefix is "0_".
                gameObject.name = "1_" + gameObject.name;
                spr_Sub.gameObject.active = true;
                return;
            }
        }
        gameObject.name = "0_" + gameObject.name;
        spr_Sub.gameObject.active = false;
    }

    void OnClickGiftBtn(GameObject go)
    {
        ActivityManager.MyActivityManager.ClickEnterActivity(m_SingleActivity);
    }

	private void OnIconLoaded(UIAtlas atlas, string spriteName)
	{
		spr_Icon.atlas = atlas;
		spr_Icon.spriteName = spriteName;
	}
    
    public void OnSelectedSelf(bool bSelect)
    {
        // Exactly one of the two frames is visible at a time.
        sp_SelectedSide.gameObject.SetActive(bSelect);
        sp_GroundSide.gameObject.SetActive(!bSelect);
    }
}
