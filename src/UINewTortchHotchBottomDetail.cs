/*
 * Shows the detail strip for the selected event: its localized name and description, four reward
 * icons with tap tooltips, and the join, help and aid buttons. Setting Index reloads the reward
 * sprites at once and raises a flag. The next LateUpdate then refreshes the text and button states
 * from HotchpotchManager, so several Index changes in one frame cost a single refresh. Start
 * attaches the tooltips and the join click, and copies three labels into static fields so other
 * code can reach this strip's countdown, title and level labels.
 */
using UnityEngine;

public class UINewTortchHotchBottomDetail : MonoBehaviour
{
    public UILocalize loc_Des;
    public UISprite[] sp_Items;
    public UIEventListener[] ls_Items;
    public UIEventListener btn_Parti;
    public UIWidget ws_btn;
    public UIEventListener btn_Help;
    public UIEventListener btn_Intervence;
    public UILocalize loc_Name;
    public UILabel showTime;
    public UILocalize showTitle;
    public UILabel showLevel;

    public static UILabel showTimeStatic; //用于活动开始的倒计时
    public static UILocalize showTitleStatic;  //活动标题
    public static UILabel showLevelStatic;   //活动等级，场次


    int m_Index = 0;

    bool bUpdateIndex = false;

    /// <summary>
    /// Write-only. Sprites update inside the setter, while text and buttons wait for LateUpdate.
    /// </summary>
    public int Index
    {
        set
        {
            m_Index = value;

            bUpdateIndex = true;

            // Each slot has its own callback, so every atlas found asynchronously lands on the
            // matching sprite. The loop expects sp_Items to hold at least four entries.
            IconSet.AtlasLoaded[] delAtlasLoaded = new IconSet.AtlasLoaded[4]
            {
                OnIconLoaded0,
                OnIconLoaded1,
                OnIconLoaded2,
                OnIconLoaded3,
            };

            for (int i = 0; i < 4; i++)
            {
                string spriteName = HotchpotchManager.MyHotchpotchManager.GetProjGiftIcon(m_Index, i);
                // An atlas lookup is requested only when the sprite name changes, so reselecting
                // the same event keeps the current atlases.
                if (spriteName != sp_Items[i].spriteName)
                {
                    sp_Items[i].spriteName = spriteName;
                    GameConfig.Instance.IconSet.FindAtlasBySpriteName(spriteName, delAtlasLoaded[i]);
                }
            }
        }
    }

    void LateUpdate()
    {
        if (bUpdateIndex == false)
            return;

        bUpdateIndex = false;

        loc_Name.Key = HotchpotchManager.MyHotchpotchManager.GetProjName(m_Index);
        loc_Des.RepacleText = HotchpotchManager.MyHotchpotchManager.GetProjDescReplaceText(m_Index);
        loc_Des.Key = HotchpotchManager.MyHotchpotchManager.GetProjDesc(m_Index);

        // The intervence and help checks reset their button before deciding, so the previous
        // event's handlers and visibility do not carry over.
        CheckJoinNowBtn();
        CheckIntervenceBtn();
        SpecialCheckHelpBtn();
    }

    void CheckIntervenceBtn()
    {
        // Clearing the handler before += means repeated refreshes attach it only once.
        btn_Intervence.onClick = null;
        if (HotchpotchManager.MyHotchpotchManager.GetProjCanIntervence(m_Index))
        {
            btn_Intervence.gameObject.SetActive(true);
            btn_Intervence.onClick += OnClickIntervence;
        }
        else
        {
            btn_Intervence.gameObject.SetActive(false);
        }

    }

    void CheckJoinNowBtn()
    {
		// An event whose action number equals the trading assist type is never greyed, whatever
		// the level and time checks return.
		if(HotchpotchManager.MyHotchpotchManager.GetProjActionNum(m_Index) == (int)AssistUIType.AssistUIType_Trading)
		{
			NGUITools.GrayGameObject(ws_btn.gameObject, false);
			return;
		}

        // The button is greyed unless both checks return 2. For example, level 2 with time 1 stays
        // greyed.
        if (HotchpotchManager.MyHotchpotchManager.IsOpen_CheckLevel(m_Index) != 2 ||
            HotchpotchManager.MyHotchpotchManager.IsOpen_CheckTime(m_Index) != 2)
        {
            if (ws_btn != null)
            {
                NGUITools.GrayGameObject(ws_btn.gameObject, true);
            }
            return;
        }

        if (ws_btn != null)
        {
            NGUITools.GrayGameObject(ws_btn.gameObject, false);
        }
    }

    void SpecialCheckHelpBtn()
    {
        btn_Help.gameObject.SetActive(false);
        btn_Help.onClick = null;

        // Help appears only for the two event kinds tested here; OnClickHelp then picks a frame by
        // its own tests.
        if (HotchpotchManager.MyHotchpotchManager.GetProjIsSMTower(m_Index) || HotchpotchManager.MyHotchpotchManager.GetProjIsWorldBoss(m_Index))
        {
            btn_Help.gameObject.SetActive(true);
            btn_Help.onClick = OnClickHelp;
        }
    }

    void OnClickHelp(GameObject go)
    {
        Debug.Log("OnClickHelp");
        // The challenge test runs first, so an event that is both a challenge and an SM tower
        // opens the challenge description.
        if (HotchpotchManager.MyHotchpotchManager.GetProjIsChallenge(m_Index))
        {
            CommonUIManager.Instance.ShowUI(ID_FRAME.ID_CHALLENGE_DES_FRAME, null, false);
        }
        else if (HotchpotchManager.MyHotchpotchManager.GetProjIsSMTower(m_Index))
        {
            CommonUIManager.Instance.ShowUI(ID_FRAME.ID_AION_DES_FRAME, null, false);
        }
        else
        {
            // All other events go through AssistantManager, using the action number as an assist
            // type and passing ID_TORTCHHOTCH_FRAME along.
            AssistUIType assistType = (AssistUIType)HotchpotchManager.MyHotchpotchManager.GetProjActionNum(m_Index);
            AssistantManager.MyAssistantManager.AssistGoTo(assistType, ID_FRAME.ID_TORTCHHOTCH_FRAME);
        }
    }

    void OnClickIntervence(GameObject go)
    {
        CommonUIManager.Instance.ShowUI(ID_FRAME.ID_AID_INSTRUCTION_FRAME, null, false);
    }

    void Start()
    {
        // Indexed by reward slot, so ls_Items is expected to hold at most four listeners.
        UIEventListener.VoidDelegate[] delDes = new UIEventListener.VoidDelegate[4]
        {
            OnDes0,
            OnDes1,
            OnDes2,
            OnDes3,
        };

        for (int i = 0; i < ls_Items.Length; i++)
        {
            ls_Items[i].onClick += delDes[i];
        }

        // The handler reads m_Index when clicked, so it acts on the event selected most recently.
        btn_Parti.onClick += delegate(GameObject go)
        {
            HotchpotchManager.MyHotchpotchManager.ClickButtonAction(m_Index);
        };

        //静态化
        showTimeStatic = showTime;
        // These statics point at whichever instance ran Start last.
        showTitleStatic = showTitle;
        showLevelStatic = showLevel;

    }

    void OnDes0(GameObject GameObject)
    {
        // Shows a tooltip for slot 0 at the current touch point; a null or empty description shows
        // nothing. OnDes1 to OnDes3 differ only in the slot.
        string strDes = HotchpotchManager.MyHotchpotchManager.GetProjGiftDesc(m_Index, 0);
        if (!string.IsNullOrEmpty(strDes))
        {
            ToolTipManager.instance.ShowToolTip(UICamera.currentTouch.pos, Localization.instance.Get(strDes), false);
        }
    }

    void OnDes1(GameObject GameObject)
    {
        string strDes = HotchpotchManager.MyHotchpotchManager.GetProjGiftDesc(m_Index, 1);
        if (!string.IsNullOrEmpty(strDes))
        {
            ToolTipManager.instance.ShowToolTip(UICamera.currentTouch.pos, Localization.instance.Get(strDes), false);
        }
    }
    void OnDes2(GameObject GameObject)
    {
        string strDes = HotchpotchManager.MyHotchpotchManager.GetProjGiftDesc(m_Index, 2);
        if (!string.IsNullOrEmpty(strDes))
        {
            ToolTipManager.instance.ShowToolTip(UICamera.currentTouch.pos, Localization.instance.Get(strDes), false);
        }
    }
    void OnDes3(GameObject GameObject)
    {
        string strDes = HotchpotchManager.MyHotchpotchManager.GetProjGiftDesc(m_Index, 3);
        if (!string.IsNullOrEmpty(strDes))
        {
            ToolTipManager.instance.ShowToolTip(UICamera.currentTouch.pos, Localization.instance.Get(strDes), false);
        }
    }

    void OnIconLoaded0(UIAtlas atlas, string spriteName)
    {
        // The sprite name was already set in the Index setter; this supplies the atlas found for
        // it.
        sp_Items[0].atlas = atlas;
    }

    void OnIconLoaded1(UIAtlas atlas, string spriteName)
    {
        sp_Items[1].atlas = atlas;
    }
    void OnIconLoaded2(UIAtlas atlas, string spriteName)
    {
        sp_Items[2].atlas = atlas;
    }
    void OnIconLoaded3(UIAtlas atlas, string spriteName)
    {
        sp_Items[3].atlas = atlas;
    }

}
