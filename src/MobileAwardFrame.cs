/*
 * Phone-number invite reward panel: it reads a number, checks its length and sends it through
 * ExchangeManager, while the tier labels show invited counts against their thresholds. The
 * isrefresh flag makes Update redraw on the next frame, and closing sets it again so a reopened
 * panel redraws on its first frame. Once a phone number is known, from ExchangeManager or pushed
 * through onRefreshPhoneFrame, RefreshFrame swaps the input and OK button for a label with the
 * bound number.
 */
using UnityEngine;

public class MobileAwardFrame : IFrame
{
    public GameObject btn_ok;
    public GameObject textinput;
    public UILabel phonenum;

    public UIEventListener btn_close;
    public UIEventListener btn_comfirm;
    public UIEventListener input;
    public UIInput ip_Input;
    public UILabel lab_Tip;

    public UILabel lab_num;
    public UILocalize[] nums;

    protected override void OnActive(bool active)
    {
        base.OnActive(active);
    }

    public bool isrefresh = true; //本帧操作过后不刷新，下帧再刷。
    // Use this for initialization
    void Start()
    {
        btn_close.onClick += OnBtnCloseClick;
        input.onClick += HideTip;
        btn_comfirm.onClick += OnBtnComfirmClick;
        this.phonenum.gameObject.SetActive(false);
        GlobalTools.Instance.onRefreshPhoneFrame += this.RefreshFrame;
    }

    void OnBtnCloseClick(GameObject go)
    {
        isrefresh = true;
        gameObject.SetActive(false);
        // Closing resets the back-key flag to CLOSE_UI. This panel itself reacts to Escape only
        // while the flag is RETURN_UPPER_LEVEL.
        CommonUIManager.Instance.UIBackEventFlag = AndroidBackKeyFlag.CLOSE_UI;
    }

    void HideTip(GameObject go)
    {
        lab_Tip.gameObject.SetActive(false);
    }
    // Update is called once per frame
    void Update()
    {
        if (isrefresh)
        {
            isrefresh = false;
            Refresh();
            if (ExchangeManager.MyExchangeManager.phone != null && ExchangeManager.MyExchangeManager.phone != string.Empty)
            {
                this.RefreshFrame(ExchangeManager.MyExchangeManager.phone);
            }
        }
        if (Input.GetKeyDown(KeyCode.Escape) && CommonUIManager.Instance.UIBackEventFlag == AndroidBackKeyFlag.RETURN_UPPER_LEVEL)
        {
            OnBtnCloseClick(gameObject);
        }
    }

    void OnBtnComfirmClick(GameObject go)
    {
        // The number is read from the lab_num label, not from ip_Input. An empty text shows
        // PhoneNumIsNull, and fewer than 11 characters shows PhoneNumLength. Anything of 11 or
        // more characters is sent unchanged.
        string num= lab_num.text.ToString();
        if (string.IsNullOrEmpty(num))
        {
            UIFontEffectManager.AddFontEffect("PhoneNumIsNull", null);
            return;
        }

        if (num != string.Empty && num.Length<11)
        {
            UIFontEffectManager.AddFontEffect("PhoneNumLength", null);
            return;
        }
        //向服务器发送协议
        ExchangeManager.MyExchangeManager.ApplyUsePhoneNum(num);
    }

    void Refresh()
    {
        //刷新条件
        for (int i = 0; i < nums.Length; i++)
        {
            // Tier i takes its threshold from define coefficient i and its current count from
            // m_nMobileInPlayer[i], using the key "FriendNum" + i (FriendNum0, FriendNum1, ...).
            // m_nMobileInPlayer must have at least as many entries as nums.
            int num = (int)SceneDefine.instance.DefineCoefficients(GameDefineNum.GameDefine_YaoQing_mobile, i);
            nums[i].RepacleText = new string[] {ExchangeManager.MyExchangeManager.m_nMobileInPlayer[i].ToString(), 
                num.ToString() };
            nums[i].Key = "FriendNum" + i.ToString();
        }
    }

    void OnDestroy()
    {
        GlobalTools.Instance.onRefreshPhoneFrame -= this.RefreshFrame;
    }

    #region UI控件回调

    void OnSubmit()
    {
    }

    void OnInputChange()
    {

    }

    void RefreshFrame(string phone)
    {
        this.btn_ok.SetActive(false);
        this.textinput.SetActive(false);
        this.phonenum.gameObject.SetActive(true);
        // The localized "telephonenum" text is a format string, and the phone number fills its
        // {0}.
        this.phonenum.text = string.Format(Localization.Localize("telephonenum"), phone);
    }
    #endregion

}
