/*
 * Fills the detail panel for the selected activity. UpdateBottom sets the name and localised
 * description, turns on scrolling for long descriptions, writes the date range and chooses which
 * of the enter button, ground panel and time label to show based on the activity type. It also
 * rebuilds the help button, which only wishing-tree activities get, and that button opens the rule
 * frame with the activity's description key. The enter button passes the stored activity to
 * ActivityManager.
 */
using System;
using UnityEngine;

public class UINewActivityCenterBottomDetail : MonoBehaviour
{
    public UILabel loc_Des;
    public UIEventListener btn_Enter;
    public UIWidget ws_btn;
    public UILocalize loc_Name;
    public UIEventListener btn_Help;
    public SingleActivity m_SingleActivity;
    public UILabel activityTime;
    public UILocalize buttonName;
    public GameObject groundActivity;
    public GameObject dragObj;
    public GameObject scrollVor;
    public GameObject NormalContent;
    public GameObject NewsContent;

    void Awake() {}

    void Start()
    {
        btn_Enter.onClick += onBtnEnter;
    }

    public void UpdateBottom(SingleActivity singleAct)
    {
        m_SingleActivity = singleAct;
        loc_Name.Key = m_SingleActivity.GetName();
        loc_Des.text = Localization.instance.Get(m_SingleActivity.GetActivityDesc());
		
		// processedText holds the wrapped text, so this counts line breaks after wrapping: 13
		// lines have 12 breaks and stay unscrolled, while 14 lines turn scrolling on.
		int SumNum = SumLineText(loc_Des.processedText);
		
		if ( SumNum > 12)
		{
			scrollVor.active = true;
			dragObj.active = true;
		}
		else
		{
			scrollVor.active = false;
			dragObj.active = false;
		}

        ShowActivityTime(m_SingleActivity);

        // Type -1 shows only the ground panel; type 13 with no OpenUI shows only the time; all
        // other cases show the enter button, labelled JoinNow for type 13 and obtainGift
        // otherwise.
        if (m_SingleActivity.ActivityType == -1)
        {
            btn_Enter.gameObject.active = false;
            groundActivity.active = true;
            activityTime.gameObject.active = false;
        }
        else if (m_SingleActivity.ActivityType == 13 && m_SingleActivity.OpenUI == -1)
        {
            btn_Enter.gameObject.active = false;
            groundActivity.active = false;
            activityTime.gameObject.active = true;
        }
        else
        {
            btn_Enter.gameObject.active = true;
            groundActivity.active = false;
            activityTime.gameObject.active = true;
            if(m_SingleActivity.ActivityType == 13)
            {
                buttonName.Key = "JoinNow";
            }
            else
            {
                buttonName.Key = "obtainGift";
            }
        }
        SpecialCheckHelpBtn();
    }

    private void SpecialCheckHelpBtn()
    {
        btn_Help.gameObject.SetActive(false);
        // Clearing handlers first stops repeated UpdateBottom calls from stacking click handlers.
        btn_Help.onClick = null;

        //检查许愿树
        if (ActivityManager.MyActivityManager.CheckIsWishingTree(m_SingleActivity))
        {
            btn_Help.gameObject.SetActive(true);
            btn_Help.onClick += OnClickHelp_WishingTree;
        }
    }

    void OnClickHelp_WishingTree(GameObject go)
    {
        CommonUIManager.Instance.ShowUI(ID_FRAME.ID_ACTIVITY_RULE_FRAME, OnOpenWishingHelpCallBack, false);
    }
    void OnOpenWishingHelpCallBack()
    {
        // Runs once the rule frame has been shown, then gives it this activity's description key
        // and lets it rebuild.
        ActivityRuleFrame rule = (CommonUIManager.Instance.GetFrame(ID_FRAME.ID_ACTIVITY_RULE_FRAME) as ActivityRuleFrame);
        if (rule != null)
        {
            rule.mKey = m_SingleActivity.GetDesc();
            rule.SetFrame();
        }
    }

    private void onBtnEnter(GameObject go)
    {
        ActivityManager.MyActivityManager.ClickEnterActivity(m_SingleActivity);
    }

    
    
    public void ShowActivityTime(SingleActivity currentActivity)
    {
        // An activity with neither time shows the ActionTimeYJ text instead of a date range.
        if (currentActivity.m_BeginTime == null && currentActivity.m_EndTime == null)
        {
            activityTime.text = Localization.Localize("ActionTimeYJ");
        }
        else 
        {
            DateTime startTime = DateTime.Parse(currentActivity.m_BeginTime.ToString());
            DateTime endTime = DateTime.Parse(currentActivity.m_EndTime.ToString());
            // Months and days are padded to two digits, so 5 March to 12 April shows as
            // "03.05-04.12".
            activityTime.text = (startTime.Month < 10 ? "0" + startTime.Month.ToString() : startTime.Month.ToString()) + "." + (startTime.Day < 10 ? "0" + startTime.Day.ToString() : startTime.Day.ToString()) + "-" + (endTime.Month < 10 ? "0" + endTime.Month.ToString() : endTime.Month.ToString()) + "." + (endTime.Day < 10 ? "0" + endTime.Day.ToString() : endTime.Day.ToString());
        }
    }

	/// <summary>
	/// Returns the number of '\n' characters, so empty or single-line text gives 0.
	/// </summary>
	public int SumLineText(string text)
	{
		int SumLine = 0;
		for (int i=0;i<text.Length;i++)
		{
			if (text[i] == '\n')
			{
				SumLine++;
			}
		}
		return SumLine;
	}
}
