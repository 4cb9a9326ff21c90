/*
 * Drives one row of the announcement list and its expanded view for a single activity. RefreshSelf
 * must run after m_SingleActivity is assigned. It wires the open and back buttons, fills the row's
 * localized name and summary, and shows the go button according to the sub-type. Opening hides
 * parentPanel, shows announcementContent, fills the full text and turns on scrolling only for long
 * text; back reverses the swap. The go buttons in both views lead to OnBtnGo, which opens an
 * outside page chosen by the activity's OpenUI value.
 */
using UnityEngine;

public class UINewAnounceActivityCenterElement : MonoBehaviour
{

    public UIEventListener btn_go;
    public UIEventListener btn_openContent;
    public UIEventListener btn_back;

    public UILabel lb_name;
    public UILabel lb_summary;


    public UIEventListener btn_spread_go;

    public UILabel lb_spread_name;
    public UILabel lb_spread_summary;
    public UILabel lb_spread_content;

    public GameObject spread_NewsContent;
    public GameObject scrollVor;
    public GameObject spread_dragObj;
    public GameObject announcementContent;
    public GameObject parentPanel;
    /// <summary>
    /// Every label and the go button's behavior come from this activity. When it is null,
    /// RefreshSelf returns before attaching any handler.
    /// </summary>
    public SingleActivity m_SingleActivity;


    bool bUpdateSelf = false;

    public int index = 0;

    

    void Start()
    {
    }

    void OnShowAnouContent(GameObject go)
    {
        // Only one of the detail view and the list panel is visible at a time; OnBackAnouList
        // restores the list.
        announcementContent.SetActive(true);
        parentPanel.SetActive(false);

        // Each newly opened announcement starts at the top instead of the previous scroll
        // position.
        scrollVor.GetComponent<UIScrollBar>().scrollValue = 0f;

        lb_spread_name.text = Localization.instance.Get(m_SingleActivity.GetName());
        lb_spread_summary.text = Localization.instance.Get(m_SingleActivity.GetNameDesc());
        lb_spread_content.text = Localization.instance.Get(m_SingleActivity.GetActivityDesc());


        // processedText is the label's text after NGUI wraps it, so line breaks added by wrapping
        // are counted as well as those in the source text.
        int nLineCount = SumLineText(lb_spread_content.processedText);

        // The scroll bar and drag area appear only with more than ten breaks; with exactly ten,
        // both stay hidden.
        if (nLineCount > 10)
        {
            scrollVor.active = true;
            spread_dragObj.active = true;
        }
        else
        {
            scrollVor.active = false;
            spread_dragObj.active = false;
        }
        
        // Sub-types other than these two leave the button as it already was.
        if (m_SingleActivity.ActivitySubType == (int)ActivitySubType.Type_ShowTab)
        {
            btn_spread_go.gameObject.SetActive(true);
            btn_spread_go.onClick = OnBtnGo;
        }
        else if (m_SingleActivity.ActivitySubType == (int)ActivitySubType.Type_NoShowTab)
        {
            btn_spread_go.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Counts only newline characters. For example, "a\nb\nc" gives 2, and an empty string gives 0.
    /// </summary>
    public int SumLineText(string text)
    {
        int count = 0;

        for (int i = 0; i < text.Length; i++)
        {
            if (text[i] == '\n')
                count++;
        }
        return count;
    }

    void OnBackAnouList(GameObject go)
    {
        announcementContent.SetActive(false);
        parentPanel.SetActive(true);
    }

    /// <summary>
    /// This is the only place the open and back handlers are attached, so a row that is never
    /// refreshed does nothing when clicked.
    /// </summary>
    public void RefreshSelf()
    {
        if (m_SingleActivity == null)
            return;

        bUpdateSelf = true;

        // Assigning with = instead of += means repeated refreshes cannot stack duplicate handlers.
        btn_openContent.onClick = OnShowAnouContent;
        btn_back.onClick = OnBackAnouList;

        string strName = Localization.instance.Get(m_SingleActivity.GetName());
        string strSummary = Localization.instance.Get(m_SingleActivity.GetNameDesc());

        // A label is written only when its localized text has changed.
        if (lb_name.text != strName)
            lb_name.text = strName;
        if (lb_summary.text != strSummary)
            lb_summary.text = strSummary;

        if (m_SingleActivity.ActivitySubType == (int)ActivitySubType.Type_ShowTab)
        {
            btn_go.gameObject.SetActive(true);
            btn_go.onClick = OnBtnGo;
        }
        else if (m_SingleActivity.ActivitySubType == (int)ActivitySubType.Type_NoShowTab)
        {
            btn_go.gameObject.SetActive(false);
        }        
    }

    void OnBtnGo(GameObject go)
    {
        // OpenUI selects the destination page. The Persent_Alter case, and any value not listed,
        // opens nothing.
        switch (m_SingleActivity.OpenUI)
        {
            case (int)ActivityOpenUI.ActivityOpenUI_FackBookAccount:
                {
                    Application.OpenURL("https://www.facebook.com/examplegame");
                }
                break;
            case (int)ActivityOpenUI.ActivityOpenUI_Official_Website:
                {
                    Application.OpenURL("http://game.example/newslist");
                }
                break;
            case (int)ActivityOpenUI.ActivityOpenUI_VideoWeb:
                {
                    Application.OpenURL("http://game.example/videolist");
                }
                break;
            case (int)ActivityOpenUI.ActivityOpenUI_Persent_Alter:
                break;
            case (int)ActivityOpenUI.ActivityOpenUI_US_Story:
                {
                    Application.OpenURL("http://forum.game.example/viewforum.php?f=26&sid=SESSION_ID_PLACEHOLDER");
                }
                break;
            case (int)ActivityOpenUI.ActivityOpenUI_Role_Info:
                {
                    Application.OpenURL("http://forum.game.example/viewforum.php?f=27&sid=SESSION_ID_PLACEHOLDER");
                }
                break;
            case (int)ActivityOpenUI.ActivityOpenUI_All_FanArts:
                {
                    Application.OpenURL("http://forum.game.example/viewforum.php?f=28&sid=SESSION_ID_PLACEHOLDER");
                }
                break;
            case (int)ActivityOpenUI.ActivityOpenUI_All_News:
                {
                    Application.OpenURL("http://forum.game.example/viewforum.php?f=29&sid=SESSION_ID_PLACEHOLDER");
                }
                break;
            case (int)ActivityOpenUI.ActivityOpenUI_General_Discussion:
                {
                    Application.OpenURL("http://forum.game.example/viewforum.php?f=30&sid=SESSION_ID_PLACEHOLDER");
                }
                break;
            case (int)ActivityOpenUI.ActivityOpenUI_Twitch:
                {
                    Application.OpenURL("http://www.twitch.tv/examplestudio");
                }
                break;
            case (int)ActivityOpenUI.ActivityOpenUI_Kamcord:
                {
                    Application.OpenURL("https://www.kamcord.com/live/ExampleStudio");
                }
                break;
        }
    }

    void LateUpdate()
    {
        // Only clears the flag that RefreshSelf raised.
        if (bUpdateSelf == false)
        {
            return;
        }

        bUpdateSelf = false;
    }

    void CheckGiftBtn()
    {
        gameObject.name = "0_" + gameObject.name;
    }

    void OnClickGiftBtn(GameObject go)
    {
        // Hands the current activity to ActivityManager's ClickEnterActivity.
        ActivityManager.MyActivityManager.ClickEnterActivity(m_SingleActivity);
    }

    void OnClickGoBtn(GameObject go)
    {
        ActivityManager.MyActivityManager.ClickEnterActivity(m_SingleActivity);
    }

    void OnIconLoaded(UIAtlas atlas, string spriteName)
    {
    }

}
