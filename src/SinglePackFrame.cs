/*
 * Shows the gift pack of the activity chosen in ActivityManager, using only gift 0. The frame has
 * a title, a claim button whose look and click handler follow the gift status, an optional buy
 * button, a progress label, an icon and item slots. Activation copies m_SelectAc into m_ac and
 * redraws. The manager's onRefreshUI event also triggers a redraw, from Start until OnDestroy.
 * Closing asks the manager for fresh activity info and calls the shared onShaLou hook.
 */
using System.Collections.Generic;
using UnityEngine;

public class SinglePackFrame : IFrame
{
    public UIEventListener btn_close;
    public UIEventListener btn_Get;
    public UIEventListener btn_Go;
    public UIEventListener btn_Help;
    public UIBagContentSlot[] slots;
    public UILabel lb_GiftTitle;
    public UILabel lb_BtnTitle;
    /// <summary>
    /// Snapshot of the selected activity taken on activation; every redraw and button handler reads
    /// from it.
    /// </summary>
    public SingleActivity m_ac;
    public UISprite sp_btn;
    public UILocalize loc_btn;
    public UISprite sp_icon;
    public UILabel lb_change;
    protected override void OnActive(bool active)
    {
        base.OnActive(active);

        if (active == true)
        {
        #region 没有UI 不刷新

            // With no selected activity, the frame keeps its previous contents and m_ac is left
            // unchanged.
            if (ActivityManager.MyActivityManager.m_SelectAc == null)
            {
                return;
            }
            else
            {
                m_ac = ActivityManager.MyActivityManager.m_SelectAc;

                OnRefreshUI(m_ac.m_nID);
            }

        #endregion
        }
    }
    private void Start()
    {
        // Plain assignment, so this replaces any click handler set in the editor; the close and
        // help buttons add theirs with +=.
        btn_Go.onClick = OnBuyBtn;
        ActivityManager.MyActivityManager.onRefreshUI += OnRefreshUI;

        btn_close.onClick += (go) =>
        {
            OnClose();
        };

        btn_Help.onClick += (go) => 
        {
            if (ActivityManager.MyActivityManager.m_SelectAc != null)
            {
                // OnCallBack runs once the rule frame is shown and fills that frame with the
                // selected activity's description.
                CommonUIManager.Instance.ShowUI(ID_FRAME.ID_ACTIVITY_RULE_FRAME, OnCallBack, false);
            }
        };
    }

    protected override void Update()
    {
        base.Update();

        if (Input.GetKeyDown(KeyCode.Escape) && CommonUIManager.Instance.UIBackEventFlag == AndroidBackKeyFlag.CLOSE_UI)
        {
            OnClose();
        }
    }

    /// <summary>
    /// Closing only refreshes activity data, sets NewActivityCenterFrame.isOpen and calls onShaLou
    /// with true when someone has subscribed to it.
    /// </summary>
    void OnClose()
    {
        ActivityManager.MyActivityManager.ApplyActivitiesInfo();
        NewActivityCenterFrame.isOpen = true;
        if (GlobalTools.Instance.onShaLou != null)
        {
            GlobalTools.Instance.onShaLou(true);
        }
    }

    void OnObtain(GameObject go)
    {
        m_ac.ApplyGetGift(0);
    }

    void OnCallBack() 
    {
        ActivityRuleFrame _frame = CommonUIManager.Instance.GetFrame(ID_FRAME.ID_ACTIVITY_RULE_FRAME) as ActivityRuleFrame;
        if (_frame != null)
        {
            _frame.mKey = ActivityManager.MyActivityManager.m_SelectAc.GetDesc();
            _frame.SetFrame();
        }
    }

    void OnDestroy()
    {
        ActivityManager.MyActivityManager.onRefreshUI -= OnRefreshUI;
    }

    /// <summary>
    /// The id argument is ignored; the frame always redraws from m_ac. That requires m_ac to be set
    /// before the event fires.
    /// </summary>
    public void OnRefreshUI(int id)
    {
        lb_GiftTitle.text = Localization.Localize(m_ac.GetGiftDesc(0));

        // 购买按钮
        if (m_ac.OpenUI != -1)
        {
            btn_Go.gameObject.SetActive(true);
            lb_BtnTitle.text = Localization.Localize(m_ac.ActivityButtonStr);
        }
        else
        {
            btn_Go.gameObject.SetActive(false);
        }

        //领取按钮
        GiftStatus gs = m_ac.m_GetGift[0];
        // The claim button gets a handler only in the CanGet case. In the None and Got cases the
        // handler is removed and the button is dimmed. A status not listed here leaves the button
        // as it was.
        switch (gs)
        {
            case GiftStatus.Gift_None:
                loc_btn.Key = "Obtain";
                sp_btn.enabled = true;
                Gray = true;
                btn_Get.onClick = null;
                break;
            case GiftStatus.Gift_Got:
                sp_btn.enabled = true;
                loc_btn.Key = "Obtained";
                Gray = true;
                btn_Get.onClick = null;
                break;
            case GiftStatus.Gift_CanGet:
                sp_btn.enabled = true;
                loc_btn.Key = "Obtain";
                Gray = false;
                btn_Get.onClick = OnObtain;
                break;
        }

        if (!string.IsNullOrEmpty(m_ac.ActivityStr()))
        {
            lb_change.gameObject.SetActive(true);
            // Shows the activity's label followed by its first tracked value, such as "label:3".
            lb_change.text = m_ac.ActivityStr() + ":" + m_ac.m_TempValue[0].ToString();
        }
        else
        {
            lb_change.gameObject.SetActive(false);
        }

        //图标
        string str = m_ac.GetGiftIcon(0);
        // The atlas lookup happens only when the sprite name changes; OnIconLoaded then sets the
        // atlas and name once the atlas is found.
        if (sp_icon.spriteName != str)
        {
            sp_icon.spriteName = str;
            GameConfig.Instance.IconSet.FindAtlasBySpriteName(str, OnIconLoaded);
        }
        int e;
        // e is passed to MakeItemExattr for every item of gift 0.
        List<InvGameItem> tempItems = m_ac.GetGiftItem(0,out e);
        int index = 0;
        for (; index < tempItems.Count; index++)
        {
            // Items beyond the number of slots are skipped, but index still counts past them.
            if (index < slots.Length)
            {
                GlobalTools.MakeItemExattr(tempItems[index], e);
                tempItems[index].ItemSocketGenerate_ForShow();
                slots[index].contentItem = tempItems[index];
            }
        }

        // Clears the slots left unused. With 2 items and 4 slots, slots 2 and 3 are emptied. If
        // there are as many items as slots or more, nothing is cleared.
        for (int i = index; i < slots.Length; i++)
        {
            slots[i].contentItem = null;
        }
    }

    void OnIconLoaded(UIAtlas atlas, string spriteName)
    {
        sp_icon.atlas = atlas;
        sp_icon.spriteName = spriteName;
    }

    /// <summary>
    /// Write-only toggle that sets the alpha of every widget under the claim button to 0.15 when
    /// true and 1.0 when false. It changes looks only; clicks are controlled by the onClick
    /// assignment.
    /// </summary>
    bool Gray
    {
        set
        {
            UIWidget[] temps = btn_Get.gameObject.GetComponentsInChildren<UIWidget>();
            foreach (UIWidget var in temps)
            {
                Color c = var.color;
                c.a = value ? 0.15f : 1.0f;
                var.color = c;
            }
        }
    }

    void GrayGo(GameObject go, bool isgray)
    {
        UIWidget[] temps = go.GetComponentsInChildren<UIWidget>();
        foreach (UIWidget var in temps)
        {
            Color c = var.color;
            c.a = isgray ? 0.15f : 1.0f;
            var.color = c;
        }
    }

    void OnBuyBtn(GameObject go)
    {
        if (m_ac != null)
        {
            // Month-card activities use their own purchase request, and all others use the generic
            // activity button action.
            if (m_ac.IsBuyMonthCard)
            {
                m_ac.ApplyBuyMonthActivity();
            }
            else
            {
                m_ac.ActivityButtonClick();
            }
        }
    }
}
