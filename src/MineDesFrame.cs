/*
 * Detail popup for one mine. Assigning Mine fills the static text and picks which buttons show
 * from the mine's state, while Update redraws the award amount and the remaining time every frame.
 * Each action button sends its request through the mine and then closes the popup with HideTop.
 */
using System;
using UnityEngine;

public class MineDesFrame : IFrame
{
    public UILocalize loc_Title;
    public UIEventListener btn_Close;
    public UILocalize loc_Speed;
    public UILabel lb_Amout;
    public UILabel lb_PlayerName;
    public UILabel lb_time;
    public UILocalize loc_Des;
    public UIEventListener btn_GiveUp;
    public UIEventListener btn_Dig;
    public UIEventListener btn_Rob;
    public UILocalize loc_OneBtn;

    SingleMine m_Mine;

    /// <summary>
    /// Write-only. Every assignment calls UpdateShow, and the button handlers read m_Mine, so a
    /// mine must be assigned before any button is clicked.
    /// </summary>
    public SingleMine Mine
    {
        set
        {
            m_Mine = value;
            UpdateShow();
        }
    }

    public override void OnLoad()
    {
        base.OnLoad();
        btn_Close.onClick += (go) =>
        {
            CommonUIManager.Instance.HideTop();
        };

        btn_Rob.onClick += (go) =>
        {
            // One button serves three states. An empty mine is occupied, a finished own mine is
            // recovered, and any other state, such as another player's mine, is robbed. Its
            // caption comes from loc_OneBtn in UpdateShow.
            if (m_Mine.m_State == MineState.Mine_None)
            {
                m_Mine.ApplyOccupy();
            }
            else if (m_Mine.m_State == MineState.Mine_Mine_Over)
            {
                m_Mine.ApplyRecoverMine();
            }
            else
            {
                m_Mine.ApplyRob();
            }
            CommonUIManager.Instance.HideTop();
        };

        btn_Dig.onClick += (go) =>
        {
            m_Mine.ApplyGetAward();
            CommonUIManager.Instance.HideTop();
        };

        btn_GiveUp.onClick += (go) =>
        {
            m_Mine.ApplyRecoverMine();
            CommonUIManager.Instance.HideTop();
        };
    }

    void OnClose()
    {
        CommonUIManager.Instance.HideTop();
    }


    void Update()
    {
        if (m_Mine == null)
        {
            return;
        }

        // An award of zero or less shows the localized "NoHave" text instead of a number.
        if (m_Mine.GetAward() <= 0)
        {
            lb_Amout.text = Localization.instance.Get("NoHave");
        }
        else
        {
            lb_Amout.text = m_Mine.GetAward().ToString();
        }

        TimeSpan span = m_Mine.LeftTime();

        // TotalMinutes is fractional, so 30 seconds left (0.5 minutes) still counts as time left.
        // Over a day, the days are folded into the hours without zero padding: 1 day 3 h 5 m 9 s
        // prints "27:5:9". Under a day, the span text is parsed as a time of day and printed as
        // "03:05:09".
        if (span.TotalMinutes > 0)
        {
            if (span.Days > 0)
            {
                lb_time.text = (span.Days * 24 + span.Hours) + ":" + span.Minutes + ":" + span.Seconds;
            }
            else
            {
                lb_time.text = Convert.ToDateTime(m_Mine.LeftTime().ToString()).ToString("HH:mm:ss");
            }
        }
        else
        {
            lb_time.text = Localization.instance.Get("NoHave");
        }

        if (Input.GetKeyDown(KeyCode.Escape) && CommonUIManager.Instance.UIBackEventFlag == AndroidBackKeyFlag.CLOSE_UI)
        {
            OnClose();
        }
    }

    void UpdateShow()
    {
        loc_Speed.RepacleText = new string[] { m_Mine.GetAwardEachHour().ToString() };
        loc_Speed.Key = "MineSpeed";
        
        if (string.IsNullOrEmpty(m_Mine.PlayerName))
        {
            lb_PlayerName.text = Localization.instance.Get("NoHave");
        }
        else
        {
            lb_PlayerName.text = m_Mine.PlayerName;
        }

        // Medium maps to NormalMine and High to SuperMine; any other type falls back to SmallMine.
        switch (m_Mine.type)
        {
            case MineType.Mine_Medium:
            {
                loc_Title.Key= "NormalMine";
                break;
            }
            case MineType.Mine_High:
            {
                loc_Title.Key = "SuperMine";
                break;
            }
            default:
            {
                loc_Title.Key = "SmallMine";
                break;
            }
        }

        switch (m_Mine.m_State)
        {
            case MineState.Mine_None:
            {
                btn_GiveUp.gameObject.SetActive(false);
                btn_Dig.gameObject.SetActive(false);
                btn_Rob.gameObject.SetActive(true);
                loc_Des.Key = "EmptyMineTip";
                loc_OneBtn.Key = "CaptureIng";
                break;
            }
            case MineState.Mine_Other:
            {
                btn_GiveUp.gameObject.SetActive(false);
                btn_Dig.gameObject.SetActive(false);
                btn_Rob.gameObject.SetActive(true);
                loc_Des.Key = "OtherMineTip";
                loc_OneBtn.Key = "robMine";
                break;
            }
            case MineState.Mine_Mine_Over:
            {
                btn_GiveUp.gameObject.SetActive(false);
                btn_Dig.gameObject.SetActive(false);
                btn_Rob.gameObject.SetActive(true);
                loc_OneBtn.Key = "PickMine";
                loc_Des.Key = "MyMineTip";
                break;
            }
            // In the digging state Give Up and Dig are shown and the shared button is hidden, so
            // loc_OneBtn is left as it was.
            case MineState.Mine_Mine_Digging:
            {
                btn_GiveUp.gameObject.SetActive(true);
                btn_Dig.gameObject.SetActive(true);
                btn_Rob.gameObject.SetActive(false);
                loc_Des.Key = "MyMineTip";
                break;
            }
        }
    }
}
