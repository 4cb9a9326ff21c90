/*
 * Runs a modal dialog where the player picks how many days of daily sign-in to renew, with the
 * count held as text in ip_Num and clamped by RefreshNum to 1..max_Account. The caller must call
 * setMaxCount before the player confirms, because max_Account starts at 0. OK multiplies the count
 * by a per-day gem coefficient. If the hero has enough gems, it sends one sign-in gift request per
 * day. Otherwise it shows a prompt whose confirm action opens payment.
 */
using System;
using UnityEngine;


public class SetCountFrame : IFrame
{
    public UIInput ip_Num;
    public UIEventListener[] btn_Nums;
    public UIEventListener btn_OK;
    public UIEventListener btn_Cancel;
    public UIEventListener btn_Close;
	public UIEventListener btn_Max;

    public static InvGameItem m_UseItem;
    public UISprite sp_Cost;
    public UILabel lb_Des;

	/// <summary>
	/// Upper bound for the day count, set only through setMaxCount and used both to clamp input and
	/// to gate the OK requests.
	/// </summary>
	int max_Account;
    
    //------------------------------
    public void setMaxCount(int max)
    {
        max_Account = max;
        
    }

    protected override void Update()
    {
        base.Update();

        if (Input.GetKeyDown(KeyCode.Escape) && CommonUIManager.Instance.UIBackEventFlag == AndroidBackKeyFlag.CLOSE_UI )
        {

            OnClose();
        }
    }

    void OnClose()
    {
        CommonUIManager.Instance.HideTop();
    }

    protected override void OnActive(bool active)
    {
        base.OnActive(active);
        // Each activation resets the count to 1, so a value typed earlier does not carry over.
        if (bActive)
        {
            ip_Num.text = "1";
            Refresh();
        }
    }

    void Refresh()
    {
        lb_Des.text = Localization.instance.Get("RenewOneDay");

    }

    void OnSubmit()
    {
        RefreshNum();
    }

    /// <summary>
    /// Normalises the typed count in place. For example, "abc" fails to parse, is replaced by "1"
    /// and then parses as 1. "0" becomes 1. "15" with max_Account 10 becomes 10. If max_Account is
    /// 0, any count ends as "0".
    /// </summary>
    void RefreshNum()
    {
        
        int num = 0;
		try
		{
			
			num = Convert.ToInt32(ip_Num.text);
		}
		catch(Exception)
		{
			ip_Num.text = "1";
		}
		
        // After the catch the text is "1", so this parse cannot throw again.
        if (ip_Num.text == string.Empty || ip_Num.text == null )
        {
            
            ip_Num.text = "1";
        }
        else
        {
            num = Convert.ToInt32(ip_Num.text);
        }

        if (num <= 0)
        {
            num = 1;
            ip_Num.text = "1";
        }

        if (num > max_Account)
        {
            num = max_Account;
        }

        ip_Num.text = num.ToString();
    }

    void CheckBtn()
    {
        int num = Convert.ToInt32(ip_Num.text);
        NGUITools.GrayGameObject(btn_Nums[0].gameObject, num <= 1);
        NGUITools.GrayGameObject(btn_Nums[1].gameObject, num >= NpcStore.dic[m_UseItem.baseItem.uid].MaxBuyNum);
    }

    
    public override void OnLoad()
    {
        btn_Close.onClick += (go) =>
        {
            OnClose();
        };

        btn_Cancel.onClick += (go) =>
        {
            CommonUIManager.Instance.HideTop();
        };

        btn_OK.onClick += (go) =>
        {
            int num = Convert.ToInt32(ip_Num.text);
            
            int coe = (int)SceneDefine.instance.DefineCoefficients(GameDefineNum.GameDefine_SignDayGem, 0);
            // Total cost is days times the coefficient, so 3 days at a coefficient of 20 needs 60
            // gems.
            int tmpGem = num * coe;

            if (tmpGem > Hero.MyHero.Gem)
            {
                // OpenPayFrament is passed as the confirm callback, and the dialog itself is
                // closed right after so only the prompt remains.
                MessageBox.Show("tip", "NotEnoughGemtoRenewGotoPayFrame", null, null, OpenPayFrament, null, true, MessageBox.MESSAGE_BOX_TYPE.OK_CANEL, MessageBox.MESSAGE_TYPE.TIP, 6);
                CommonUIManager.Instance.HideTop();
                return;
            }
            else
            {
                if (max_Account > 0)
                {
                    // Sends one request per day rather than a single batched request.
                    for (int index = 0; index < num; ++index)
                    {
                        DailyRegisterManager.MyManager.ApplyGetGift();
                    }
                }
                CommonUIManager.Instance.HideTop();
                return;
            }

        };

		btn_Max.onClick += (go) =>
		{
            ip_Num.text = max_Account.ToString();

		};

        btn_Nums[0].onClick += (go) =>
        {
            int num = Convert.ToInt32(ip_Num.text);

            if (num > 1)
            {
                ip_Num.text = (--num).ToString();
            }

            RefreshNum();

        };

        btn_Nums[1].onClick += (go) =>
        {
            int num = Convert.ToInt32(ip_Num.text);

            // No upper check here, because RefreshNum clamps the result. With max 5, "5" becomes 6
            // and is then set back to 5.
            ip_Num.text = (++num).ToString();

            RefreshNum();
        };

        ip_Num.eventReceiver = gameObject;
        // NGUI sends the named message to eventReceiver whenever the input changes, so every edit
        // passes through RefreshNum.
        ip_Num.InputChangeFunctionName = "OnSubmit";
    }

    void OpenPayFrament(object[] args)
    {
        IFrame frame = CommonUIManager.Instance.GetFrame(ID_FRAME.ID_PAYMENT_FRAME);

        // Returns early if the payment frame is already showing, which keeps a second one from
        // opening.
        if (null != frame && frame.bActive == true)
        {
            return;
        }

        // One publish target pays through the platform account peer; every other target shows the
        // in-game payment frame.
        if (Game.Instance.m_Publish == PUBLISH_VERSION.SELTENOR_ANDROID)
        {
            PlatAccountPeer.Instance.nPayfor = 1;
            PlatAccountPeer.Instance.Connect(GameAccountStatus.GAME_ACCOUNT_STATUS_PAYFOR);
        }
        else
        {
            CommonUIManager.Instance.ShowUI(ID_FRAME.ID_PAYMENT_FRAME, null, false);
        }

    }
}
