/*
 * Activity panel that shows an activity's gift tiers as a horizontal row of ActivityGiftItem
 * clones, and the items of the selected tier in bag slots. On activation it takes
 * ActivityManager's selected activity, builds the row with OnRefreshUI and selects tier 0.
 * OnRefreshUI also runs whenever the manager raises onRefreshUI, which Start subscribes and
 * OnDestroy removes. Clones are pooled in m_AcList and reused across refreshes, and surplus clones
 * are hidden rather than destroyed. SetItems is public so a tier can be selected by its index from
 * outside this frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class MultiPackFrame : IFrame
{
    public UIEventListener btn_close;
    public UIEventListener btn_Go;
    public UILabel lb_BtnGoText;
    public UIEventListener btn_Help;

    public SingleActivity m_SingleActivity;
    public ActivityGiftItem m_ActivityGiftItem;
    /// <summary>
    /// Pool of cloned tier items; the list position of each clone equals the Index it is given.
    /// </summary>
    List<ActivityGiftItem> m_AcList = new List<ActivityGiftItem>();

    public UIBagContentSlot[] m_Slot;
    List<UIBagContentSlot> m_SlotList = new List<UIBagContentSlot>();
    public UIPanel pan_Items;
    public UILabel lb_change;

    public UISprite sp_left;
    public UISprite sp_right;
    protected override void OnActive(bool active)
    {
        base.OnActive(active);
        if (active)
        {
            // With no activity selected, the frame keeps whatever m_SingleActivity it already had
            // and redraws nothing.
            if (ActivityManager.MyActivityManager.m_SelectAc==null)
            {
                return;
            }
            m_SingleActivity = ActivityManager.MyActivityManager.m_SelectAc;
            OnRefreshUI(m_SingleActivity.m_nID);

            if (m_AcList.Count>0)
            {
                SetItems(0);
            }
        }
    }

    void Start()
    {
        ActivityManager.MyActivityManager.onRefreshUI += OnRefreshUI;

        btn_close.onClick += (go) =>
        {
            OnClose();
        };

        btn_Help.onClick += (go) =>
        {
            if (ActivityManager.MyActivityManager.m_SelectAc!=null)
            {
                CommonUIManager.Instance.ShowUI(ID_FRAME.ID_ACTIVITY_RULE_FRAME, OnCallBack, false);
            }            
        };

        btn_Go.onClick += (go) =>
        {
            if (m_SingleActivity!=null)
            {
                m_SingleActivity.ActivityButtonClick();
            }                
        };
    }


    // Update is called once per frame
    protected override  void Update()
    {
        base.Update();

        if (Input.GetKeyDown(KeyCode.Escape) && CommonUIManager.Instance.UIBackEventFlag == AndroidBackKeyFlag.CLOSE_UI)
        {
            OnClose();
        }
    }

    /// <summary>
    /// OnClose does not hide this frame itself. It asks for the activity list again, flags
    /// NewActivityCenterFrame as open and starts the hourglass.
    /// </summary>
    void OnClose()
    {
        ActivityManager.MyActivityManager.ApplyActivitiesInfo();
        NewActivityCenterFrame.isOpen = true;
        if (GlobalTools.Instance.onShaLou!=null)
        {
            GlobalTools.Instance.onShaLou(true);
        }
    }

    /// <summary>
    /// Runs once the rule frame is shown and hands it the selected activity's description key.
    /// </summary>
    void OnCallBack()
    {
        ActivityRuleFrame frame = CommonUIManager.Instance.GetFrame(ID_FRAME.ID_ACTIVITY_RULE_FRAME) as ActivityRuleFrame;
        if (frame!=null)
        {
            frame.mKey = ActivityManager.MyActivityManager.m_SelectAc.GetDesc();
            frame.SetFrame();
        }
    }

    void OnDestroy()
    {
        ActivityManager.MyActivityManager.onRefreshUI -= OnRefreshUI;
    }

    void OnRefreshUI(int id)
    {
        if (m_SingleActivity == null)
        {
            return;
        }
        // An OpenUI of -1 hides the Go button; any other value shows it with the localized
        // ActivityButtonStr caption.
        if (m_SingleActivity.OpenUI != -1)
        {
            btn_Go.gameObject.SetActive(true);
            lb_BtnGoText.text = Localization.Localize(m_SingleActivity.ActivityButtonStr);
        }
        else
        {
            btn_Go.gameObject.SetActive(false);
        }
        if (!string.IsNullOrEmpty(m_SingleActivity.ActivityStr()))
        {
            lb_change.gameObject.SetActive(true);
            // The text reads "<ActivityStr>:<first temp value>".
            lb_change.text = m_SingleActivity.ActivityStr() + ":" + m_SingleActivity.m_TempValue[0];
        }
        else
        {
            lb_change.gameObject.SetActive(false);
        }
        
       
        //装备商店隐藏按钮
        ActivityGiftItem af = null;
        var i = 0;
        var equipHide = m_SingleActivity.ActivityType == 4 && m_SingleActivity.ActivitySubType == 0;
        for (; i < m_SingleActivity.GetGiftNum(); i++)
        {
            if (m_AcList.Count > i)
            {
                m_AcList[i].gameObject.SetActive(true);
                m_AcList[i].m_ac = m_SingleActivity;
                m_AcList[i].Index = i;
                m_AcList[i].Set();
                m_AcList[i].HideBtn(equipHide);
            }
            else
            {
                // A new clone gets m_MultiPackFrame set; reused clones keep the one set when they
                // were created.
                af = Instantiate(m_ActivityGiftItem) as ActivityGiftItem;
                af.transform.parent = m_ActivityGiftItem.transform.parent;
                af.transform.localScale = new Vector3(1, 1, 1);
                af.m_ac = m_SingleActivity;
                af.Index = i;
                // New clones sit 170 units apart along x from the template: index 3 lands at
                // template x + 510. Reused clones keep their old position.
                af.transform.localPosition = new Vector3(m_ActivityGiftItem.transform.localPosition.x + i * 170, m_ActivityGiftItem.transform.localPosition.y, m_ActivityGiftItem.transform.localPosition.z);
                af.Set();
                af.m_MultiPackFrame = this;
                af.HideBtn(equipHide);

                m_AcList.Add(af);
            }            
        }
        // Clones beyond the current gift count are hidden, so a shorter activity never shows
        // leftovers from a longer one.
        for (; i < m_AcList.Count; i++)
        {
            m_AcList[i].gameObject.SetActive(false);
        }


        // The scroll arrows appear only with more than five tiers.
        if (m_SingleActivity.GetGiftNum() > 5)
        {
            sp_left.gameObject.SetActive(true);
            sp_right.gameObject.SetActive(true);
        }
        else
        {
            sp_left.gameObject.SetActive(false);
            sp_right.gameObject.SetActive(false);
        }
    }

    public void SetItems(int m_nIndex)
    {
        //滑动框设置
        SpringPanel.Begin(pan_Items.gameObject, new Vector3(-65f, -110, -10), 13f);

        // Every selection snaps the row back to a fixed position with a 680 x 100 clip, so picking
        // a tier also scrolls the row to its start.
        pan_Items.transform.localPosition = new Vector3(-65f, -110, -10);
        pan_Items.clipRange = new Vector4(0f, 0, 680, 100f);

        //按钮效果
        foreach (ActivityGiftItem f in m_AcList)
        {
            if (f.Index == m_nIndex)
            {
                f.sp_bk.gameObject.SetActive(false);
                f.sp_selectbk.gameObject.SetActive(true);
            }
            else
            {
                f.sp_bk.gameObject.SetActive(true);
                f.sp_selectbk.gameObject.SetActive(false);
            }
        }

        int n_candraw = 0;
        List<InvGameItem> list_items = m_SingleActivity.GetGiftItem(m_nIndex,out n_candraw);
    
        var i = 0;
        // The tier's items fill the slots in order, and the slots after them are cleared.
        for (; i < list_items.Count; i++)
        {
            m_Slot[i].contentItem = list_items[i];
        }
        for (; i < m_Slot.Length; i++)
        {
            m_Slot[i].contentItem = null;
        }
    }

}
