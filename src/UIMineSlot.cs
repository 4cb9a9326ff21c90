/*
 * Shows one mine slot: who holds it, its currency and reward, an action button and a protection
 * countdown. Setting Mine stores the SingleMine and rebuilds the display in UpdateInfor, which
 * expects a non-null mine. For each state the button gets its own label key and sprite, and
 * ActiveOrDeActiveBtn then hides it when the hero already holds a different slot. Update keeps the
 * countdown text current while its panel is visible. OnBtn turns a click into occupy, claim-reward
 * or recover requests on the mine, or a floating notice when someone else's mine is still
 * protected.
 */
using System;
using UnityEngine;

public class UIMineSlot : MonoBehaviour
{
    /// <summary>
    /// Compared with the nID of the hero's own mine to tell this slot from the one the hero holds.
    /// </summary>
    public int slot;
    public UIEventListener btn;
    public UILocalize loc_btn;
    public UISprite sp_btn;
    public GameObject go_Obatian;
    public UILabel lb_Obtain;
    public GameObject go_FP;
    public GameObject go_Sidekick;
    public UILabel lb_Fp;
    public UILabel lb_Name;
    SingleMine m_Mine;
    public GameObject go_Name;
    public GameObject go_Gold;
    public UISprite sp_Mine;
    public UISprite sp_MoneyType;

	public SingleMine Mine
	{
		set
		{
			m_Mine = value;
			UpdateInfor();
		}
	}

	void Start()
	{
		btn.onClick += OnBtn;
	}

    void Update()
    {
        // The countdown only updates while go_FP is active; once it hides at zero, it stays hidden
        // until ShowProtectedTimeLeft shows it again.
        if (m_Mine != null && go_FP.activeSelf)
        {
            TimeSpan fp = m_Mine.ProtectdTimeLeft();
            if(fp.TotalSeconds > 0)
            {
                go_FP.SetActive(true);
                if (fp.Days > 0)
                {
                    // Over a day, days are folded into hours and no part is padded, so 1 day
                    // 2:05:07 shows as "26:5:7".
                    lb_Fp.text = (fp.Days * 24 + fp.Hours) + ":" + fp.Minutes + ":" + fp.Seconds;
                }
				else
                {
                    // Under a day the TimeSpan text, such as "02:05:07", is parsed as a time of
                    // day and printed back zero-padded as "02:05:07".
                    lb_Fp.text = Convert.ToDateTime(m_Mine.ProtectdTimeLeft().ToString()).ToString("HH:mm:ss");
                }
            }
            else
            {
                go_FP.SetActive(false);
                lb_Fp.text = "00:00:00";
            }
        }
    }

    #region Event
    void OnBtn(GameObject go)
	{
		if (m_Mine == null)
		{
			return;
		}

		switch (m_Mine.m_State)
		{
            case MineState.Mine_Other:
                {
					// Someone else's mine cannot be taken while it is protected; a floating
					// "StillInProtectedTime" notice is shown instead.
					if( m_Mine.leftProtectedTimeInSeconds > 0 )
					{
						object[] param = new object[] {"StillInProtectedTime", null, true};
						Game.Instance.AddNewEvent(GameETypes.UI_ONFONTEFFECT, param);
					}
					else 
					{
						m_Mine.ApplyOccupy();
					}
				}
                break;
            case MineState.Mine_Mine_Digging:
                {
                    m_Mine.ApplyGetAward();
                }
                break;
            case MineState.Mine_Mine_Over:
                {
                    m_Mine.ApplyRecoverMine();
                }
                break;
            default:
                {
                    // Any other state, including an empty mine, sends an occupy request.
                    m_Mine.ApplyOccupy();
                }
                break;
		}
	}

	void OnClickCallBack()
	{
		MineDesFrame mdf = (CommonUIManager.Instance.GetFrame(ID_FRAME.ID_MINE_DES_FRAME) as MineDesFrame);
		mdf.Mine = m_Mine;
	}

	void OnClick()
	{
		// If the hero already holds a mine in another slot, clicking this one only shows the
		// "MineHavedTip" notice.
		if(MineManager.MyMineManager.MyMine != null)
		{
			if (slot != MineManager.MyMineManager.MyMine.nID)
			{
				UIFontEffectManager.AddFontEffect("MineHavedTip", null, true, 3f, 0.2f, 0f, 0.3f, 0, false, false, 0, 20, 20);
				return;
			}
		}

		if (m_Mine == null)
		{
			return;
		}

		CommonUIManager.Instance.ShowUI(ID_FRAME.ID_MINE_DES_FRAME, OnClickCallBack);
		switch (m_Mine.m_State)
		{
            case MineState.Mine_None:
                {
                }
                break;
            case MineState.Mine_Other:
                {
                }
                break;
            case MineState.Mine_Mine_Over:
                {
                }
                break;
            case MineState.Mine_Mine_Digging:
                {
                }
                break;
            default:
                {
                }
                break;
		}
	}

	void ActiveOrDeActiveBtn()
	{
		// When the hero holds this same slot, the button keeps whatever state UpdateInfor gave it.
		if (MineManager.MyMineManager.MyMine != null)
		{
			if (slot != MineManager.MyMineManager.MyMine.nID)
			{
				btn.gameObject.SetActive(false);
			}
		}
		else
		{
			// With no mine held, the button is always shown, which also re-shows it after the
			// Mine_Other branch hid it.
			btn.gameObject.SetActive(true);
		}
	}

    void ShowProtectedTimeLeft()
    {
		// Activating the panel first lets Update keep the countdown running after this call.
		if(!go_FP.activeSelf)
		{
			go_FP.SetActive(true);
		}

        TimeSpan fp = m_Mine.ProtectdTimeLeft();
        if(fp.TotalSeconds > 0)
        {
            go_FP.SetActive(true);
            if (fp.Days > 0)
            {
                lb_Fp.text = (fp.Days * 24 + fp.Hours) + ":" + fp.Minutes + ":" + fp.Seconds;
            }
			else
            {
                lb_Fp.text = Convert.ToDateTime(m_Mine.ProtectdTimeLeft().ToString()).ToString("HH:mm:ss");
            }
        }
        else
        {
            go_FP.SetActive(false);
            lb_Fp.text = "00:00:00";
        }
    }
    //根据mineType刷新矿山相关的信息
    void RefreshMineKind()
    {
        // Money types not listed here keep the sprites from the previous mine.
        switch (m_Mine.moneyType)
        {
            //钻石
            case MoneyType.MoneyType_Gem:
                {
                    sp_Mine.spriteName = "mine_02";
                    sp_MoneyType.spriteName = "Diamond";
                }
                break;
                //灵气
            case MoneyType.MoneyType_Spirit:
                {
                    sp_Mine.spriteName = "mine_01";
                    sp_MoneyType.spriteName = "lingqizhi";
                }
                break;
                //金币
            case MoneyType.MoneyType_Gold:
                {
                    sp_Mine.spriteName = "mine_04";
                    sp_MoneyType.spriteName = "Gold";
                }
                break;
        }
    }
    #endregion

    void UpdateInfor()
    {
        // A sidekick ID of -1 or less means no sidekick marker.
        if (m_Mine.m_SidekickID >-1)
        {
            go_Sidekick.SetActive(true);
        }
        else
        {
            go_Sidekick.SetActive(false);
        }

		if( !string.IsNullOrEmpty(m_Mine.PlayerName ))
		{
			lb_Name.text = m_Mine.PlayerName;
            // A name is green only when the mine has a guild (not -1) and it matches the hero's
            // guild; otherwise it is white.
            if (m_Mine.m_nGuildID != -1&&Hero.MyHero.RoleLoginData.guildID==m_Mine.m_nGuildID)
            {
                lb_Name.color = Color.green;
            }
            else
            {
                lb_Name.color = Color.white;
            }
			if(!go_Name.activeSelf)
			{
				go_Name.SetActive(true);
			}
		}	
		else
		{
			if(go_Name.activeSelf)
			{
				go_Name.SetActive(false);
			}
		}

        RefreshMineKind();

		switch (m_Mine.m_State)
		{
            case MineState.Mine_None:
                {
					if( !btn.gameObject.activeSelf ){
						btn.gameObject.SetActive(true);
					}
                    // An empty mine offers capture, shows its reward without the gold icon and
                    // never shows a countdown.
                    loc_btn.Key = "CaptureIng";
                    sp_btn.spriteName = "P2boxbutton12";
                    lb_Obtain.text = m_Mine.rewardMoney.ToString();
                    if (go_Gold.activeSelf)
                    {
                        go_Gold.SetActive(false);
                    }
                    ActiveOrDeActiveBtn();
                    if( go_FP.activeSelf )
                    {
                        go_FP.SetActive(false);
                    }
                }
                break;
            case MineState.Mine_Mine_Digging:
                {
					if( !btn.gameObject.activeSelf ){
						btn.gameObject.SetActive(true);
					}
					
					loc_btn.Key = "Digging";
					sp_btn.spriteName = "button08";
					lb_Obtain.text = m_Mine.rewardMoney.ToString();
					if (!go_Gold.activeSelf)
					{
						go_Gold.SetActive(true);
					}
                    ActiveOrDeActiveBtn();
                    ShowProtectedTimeLeft();
                }
                break;
            case MineState.Mine_Other:
                {
                    // Hidden here, but ActiveOrDeActiveBtn shows it again when the hero holds no
                    // mine.
                    if (btn.gameObject.activeSelf)
                    {
                        btn.gameObject.SetActive(false);
                    }
                    lb_Obtain.text = m_Mine.rewardMoney.ToString();
					loc_btn.Key = "RobOtherMine";
                    if (!go_Gold.activeSelf)
                    {
                        go_Gold.SetActive(true);
                    }
					ActiveOrDeActiveBtn();
                    ShowProtectedTimeLeft();
                }
                break;
            case MineState.Mine_Mine_Over:
                {
					if( !btn.gameObject.activeSelf ){
						btn.gameObject.SetActive(true);
					}
                    // This state does not touch go_FP, so a countdown that was already visible
                    // keeps running.
                    loc_btn.Key = "PickMine";
                    sp_btn.spriteName = "button04";
                    lb_Obtain.text = m_Mine.rewardMoney.ToString();
                    if (!go_Gold.activeSelf)
                    {
                        go_Gold.SetActive(true);
                    }
					ActiveOrDeActiveBtn();
                }
                break;
		}
	}
}
