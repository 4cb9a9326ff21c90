/*
 * Invite-friends reward screen: it shows the player's own invite code, takes a friend's code,
 * claims the reward for being invited, and offers publish, share and phone options. Start wires
 * the buttons, builds the reward list, and subscribes to the exchange manager's invite refresh and
 * to the invite-code refresh, both removed in OnDestroy. UpdateBtnStatAndText and RefreshFrame
 * turn the manager's state into the obtain button's look and into showing either the code input or
 * the code already used.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FriendsAwardFrame : IFrame
{
    public MobileAwardFrame m_MobileAwardFrame = null;

    public UILabel lb_MyInviteNum = null;
    public UIDynamicListDragPannel dy_ListDragPannel = null;
    public UIEventListener btn_Obtain = null;
    public UILocalize loc_Obtain = null;

    public UIEventListener btn_Publish = null;
    public UIEventListener btn_Share = null;
    public UIEventListener btn_Phone = null;

    public UIEventListener btn_Comfirm = null;
    public UIEventListener btn_CloseWindow = null;
    public UIEventListener etl_input = null;

    public UILabel lb_TypeTip = null;
    public UIInput ip_TypeTip = null;
    public GameObject obj_Tip = null;
    public UIEventListener btn_UpIcon = null;


    public UILabel m_inivtecode = null;

    /// <summary>
    /// Number of reward entries created in the list; each entry gets its position as Index.
    /// </summary>
    int elemNum = 5;
    public float offsetAdjust = 33f;
    void Start()
    {
        btn_Publish.onClick += Publish;
        btn_Share.onClick += Share;
        btn_Obtain.onClick += ObtainGift;
        btn_Comfirm.onClick += ComfirmNum;
        btn_CloseWindow.onClick += CloseWindow;
        etl_input.onClick += HideTip;

        btn_Phone.onClick += Phone;
        btn_UpIcon.onClick += OnShowMyToolTip;
        ExchangeManager.MyExchangeManager.onRefreshInviteUI += UpdateBtnStatAndText;

        UpdateUI();
        UpdateBtnStatAndText();
        lb_MyInviteNum.text = ExchangeManager.MyExchangeManager.InviteCode;
        m_MobileAwardFrame.gameObject.SetActive(false);
        m_inivtecode.gameObject.SetActive(false);
        RefreshFrame();
        GlobalTools.Instance.onRefreshInivteCode += RefreshFrame;
        // The share button is grayed when the frame starts.
        NGUITools.GrayGameObject(btn_Share.gameObject, true);
    }

    protected override void OnActive(bool active)
    {
        base.OnActive(active);

        if (active)
        {
            // Each opening clears the typed code and shows the input tip again; HideTip hides it
            // when the input is clicked.
            ip_TypeTip.label.text = string.Empty;
            obj_Tip.SetActive(true);
            RefreshFrame();
        }
    }

    protected override void Update()
    {
        base.Update();
        if (Input.GetKeyDown(KeyCode.Escape) && CommonUIManager.Instance.UIBackEventFlag == AndroidBackKeyFlag.CLOSE_UI)
        {
            CloseWindow(gameObject);
        }
    }

    void OnShowMyToolTip(GameObject go)
    {
        CommonUIManager.Instance.ShowUI(ID_FRAME.ID_BAG_CONTENT_FRAME, OnShowBag, false);

    }

    void OnShowBag()
    {
        // The gift id is read from a game define value, and its items are shown once ShowUI has
        // the bag frame ready.
        int itemid = (int)SceneDefine.instance.DefineCoefficients(GameDefineNum.GameDefine_BeInvited_RewardandLv, 0);
        List<InvGameItem> itemlist = GiftManager.MyGiftManager.GetItems(itemid);
        BagContentFrame frame = CommonUIManager.Instance.GetFrame(ID_FRAME.ID_BAG_CONTENT_FRAME) as BagContentFrame;
        frame.Set(itemlist);
    }

    void UpdateUI()
    {
        if (null != dy_ListDragPannel)
        {
            dy_ListDragPannel.Create(elemNum);
            List<GameObject> lstChilds = dy_ListDragPannel.Childs;
            for (int i = 0; i < lstChilds.Count; i++)
            {
                GameObject go = lstChilds[i];
                UIFriendsAwardElement item = go.GetComponent<UIFriendsAwardElement>();
                item.Index = i;
            }
            // Sets the list root to x 4.9 and y offsetAdjust, 33 by default, after the entries are
            // created.
            dy_ListDragPannel.root.localPosition = new Vector3(4.9f, offsetAdjust, 0f);
        }
    }

    void UpdateBtnStatAndText()
    {
        GiftStatus status = ExchangeManager.MyExchangeManager.m_BeInviteGift;
        RefreshFrame();
        // None and Got both gray the button, with Got changing its text; only CanGet leaves it
        // active.
        switch (status)
        {
            case GiftStatus.Gift_None:
                NGUITools.GrayGameObject(btn_Obtain.gameObject, true);
                loc_Obtain.Key = "Obtain";
                break;
            case GiftStatus.Gift_Got:
                NGUITools.GrayGameObject(btn_Obtain.gameObject, true);
                loc_Obtain.Key = "Obtained";
                break;
            case GiftStatus.Gift_CanGet:
                NGUITools.GrayGameObject(btn_Obtain.gameObject, false);
                loc_Obtain.Key = "Obtain";
                break;
        }

    }

    void Publish(GameObject go)
    {
        if (PlayerPrefs.HasKey("PublishTime"))
        {
            // Publishing has a one-hour wait after the time stored in PublishTime; e.g. a time
            // stored 50 minutes ago leaves ts at 10 minutes, shown as 10:00, while a ts at or
            // below zero offers publishing again.
            TimeSpan ts = DateTime.Parse(PlayerPrefs.GetString("PublishTime").ToString()).AddSeconds(3600) - LocalTimeAdjustment.Localtimeadjustment.Now;
            if (ts.TotalSeconds > 0)
            {
                MessageBox.Show("tip", "ReleaseNotes_nocan", new string[] { Convert.ToDateTime(ts.ToString()).ToString("mm:ss") }, null, null, null, true, MessageBox.MESSAGE_BOX_TYPE.OK, MessageBox.MESSAGE_TYPE.TIP);
            }
            else
            {
                MessageBox.Show("tip", "ReleaseNotes_can", null, null, new MessageBox.MessageBoxCallBack(OnOkReStart), null, true, MessageBox.MESSAGE_BOX_TYPE.OK_CANEL, MessageBox.MESSAGE_TYPE.TIP);

            }

        }
        else
        {
            // With no stored time, the player may publish straight away after confirming.
            MessageBox.Show("tip", "ReleaseNotes_can", null, null, new MessageBox.MessageBoxCallBack(OnOkReStart), null, true, MessageBox.MESSAGE_BOX_TYPE.OK_CANEL, MessageBox.MESSAGE_TYPE.TIP);
        }
    }

    void OnOkReStart(object[] args)
    {
        ExchangeManager.MyExchangeManager.ApplyPublish();
    }

    void Phone(GameObject go)
    {
        m_MobileAwardFrame.gameObject.SetActive(true);
        // Sets the back key so Escape in Update no longer closes this frame while the phone panel
        // is open.
        CommonUIManager.Instance.UIBackEventFlag = AndroidBackKeyFlag.RETURN_UPPER_LEVEL;
    }

    void Share(GameObject go)
    {
        // Two publish versions open a share frame; every other version shows a tip text instead.
        switch (Game.Instance.m_Publish)
        {
            case PUBLISH_VERSION.SELTENOR_KORA:
            case PUBLISH_VERSION.SELTENOR_KORA_ANDROID:
                CommonUIManager.Instance.ShowUI(ID_FRAME.ID_FACEBOOK_SHARE_FRAME, null, false);
                break;
            default:
                UIFontEffectManager.AddFontEffect("SinaShieldTip", null, true, 3.0f, 0.2f, 0, 0.3f, 0);
                break;
        }
        
    }

    void ObtainGift(GameObject go)
    {
        // Uses the two-number overload of ApplyUseOtherKey, unlike ComfirmNum, which sends the
        // typed code.
        ExchangeManager.MyExchangeManager.ApplyUseOtherKey(0, 0);
    }
    void ComfirmNum(GameObject go)
    {
        // An empty or blank code shows a tip and sends nothing.
        if (lb_TypeTip.text.Trim() !=string.Empty)
        {
            // The code is compared trimmed and upper-cased, so " abc12" matches an own code of
            // ABC12 and is refused with a tip.
            if (lb_TypeTip.text.Trim().ToUpper() != ExchangeManager.MyExchangeManager.InviteCode)
            {
                ExchangeManager.MyExchangeManager.ApplyUseOtherKey(lb_TypeTip.text);
            }
            else
            {
                UIFontEffectManager.AddFontEffect("notInputSelfInivteCode", null, true, 3.0f, 0.2f, 0, 0.3f, 0);
            }
            
        }
        else
        {
            UIFontEffectManager.AddFontEffect("InvoteCodeIsNull", null, true, 3.0f, 0.2f, 0, 0.3f, 0);
        }

    }
    void CloseWindow(GameObject go)
    {
        // Closes this frame by hiding all UI through the shared manager.
        CommonUIManager.Instance.HideAll(false);
    }
    void OnDestroy()
    {
        ExchangeManager.MyExchangeManager.onRefreshInviteUI -= UpdateBtnStatAndText;
        GlobalTools.Instance.onRefreshInivteCode -= RefreshFrame;
    }

    void HideTip(GameObject go)
    {
        obj_Tip.SetActive(false);
    }
    void OnSubmit()
    {
    }

    void OnInputChange()
    {
        
    }
    void RefreshFrame()
    {
        // Once wardstatus is nonzero, the input and confirm button are replaced by the code
        // already used, and nothing here shows them again.
        if (ExchangeManager.MyExchangeManager.wardstatus != 0)
        {
            btn_Comfirm.gameObject.SetActive(false);
            ip_TypeTip.gameObject.SetActive(false);
            m_inivtecode.gameObject.SetActive(true);
            m_inivtecode.text = string.Format(Localization.Localize("inivteCode"), ExchangeManager.MyExchangeManager.useKey);
        }
    }
}
