/*
 * Pre-fight screen for arena matches: it decides whether the player sees the buff panel or goes
 * straight into the fight, and shows the fight's remaining time. In PK_Rank matches the panel
 * stays up until start or close is pressed; PK_Guild, PK_Angell and PK_Mine skip it. EnterPK sets
 * pkbegin, shows the tournament status frame, whose callback starts a countdown from 3, and makes
 * the hero's controller run OnBeginPK three seconds later. The same frame toggles screen recording
 * through SKBonjour after a confirmation.
 */
using System;
using UnityEngine;

public class FightAttrAddFrame : IFrame
{
    public UIEventListener btn_Reset;
    public UILabel lb_cost;

    public UIEventListener btn_start;
    public UIEventListener btn_end;
    public UIEventListener btn_close;

    public UICurAttrAddSlot[] curSlots;
    public UIRadomAtrrAddSlot[] randomSlots;

    public UIEventListener btn_Left;
    public UIEventListener btn_right;

    public UIDraggablePanel curDragPannel;

    public GameObject go_trr;
    public GameObject go_HPRecover;
    /// <summary>
    /// Set by EnterPK; while false, Update keeps the panel state matched to the PK type.
    /// </summary>
    bool pkbegin = false;

    public UIEventListener btn_on_off;
    public GameObject btn_parent;

    public UIEventListener btn_StartREC;
    public UIEventListener btn_Share;

    /// <summary>
    /// Flipped only by OnOK, so each confirmed press swaps between the two record states.
    /// </summary>
    bool startRecord = false;

    public UILabel lb_Time;
    protected override void  OnActive(bool active)
    {
 	    base.OnActive(active);

        if (active)
        {
            pkbegin = false;
            if (ArenaManager.MyArenaManager.m_PkType == PKType.PK_Rank)
            {
                ArenaManager.MyArenaManager.bcantmove = true;
                go_trr.SetActive(true);
                CommonUIManager.Instance.UIBackEventFlag = AndroidBackKeyFlag.CLOSE_UI;
                go_HPRecover.SetActive(true);
            }
            else if (ArenaManager.MyArenaManager.m_PkType == PKType.PK_Guild || ArenaManager.MyArenaManager.m_PkType == PKType.PK_Angell || ArenaManager.MyArenaManager.m_PkType == PKType.PK_Mine)
            {
                go_trr.SetActive(false);
                CommonUIManager.Instance.UIBackEventFlag = AndroidBackKeyFlag.QUIT_GAME;
                go_HPRecover.SetActive(false);
                EnterPK();
            }

            // The recording state resets on every opening and its button starts hidden.
            startRecord = false;
            btn_StartREC.gameObject.SetActive(false);
        }
    }

    private void OnClose()
    {
        go_trr.SetActive(false);
        CommonUIManager.Instance.UIBackEventFlag = AndroidBackKeyFlag.QUIT_GAME;
        EnterPK();
    }

    public override void OnLoad()
    {
        base.OnLoad();
        btn_close.onClick += delegate(GameObject go)
        {
            OnClose();
        };

        btn_Reset.onClick += delegate(GameObject go)
        {
            ArenaManager.MyArenaManager.ApplyRefreshBuff();
        };

        btn_start.onClick += delegate(GameObject go)
        {
            EnterPK();
            go_trr.SetActive(false);
            CommonUIManager.Instance.UIBackEventFlag = AndroidBackKeyFlag.QUIT_GAME;
        };

        btn_end.onClick += delegate(GameObject go)
        {
            go_trr.SetActive(false);
            CommonUIManager.Instance.UIBackEventFlag = AndroidBackKeyFlag.QUIT_GAME;
            ArenaManager.MyArenaManager.LeavePK();
        };

        btn_Left.onClick += delegate(GameObject go)
        {
            // Steps back only from grid index 3 upward, e.g. index 5 calls SpringTo(-3) and index
            // 2 does nothing; the right button likewise moves only up to index 9.
            if (curDragPannel.curGridIndex >= 3)
            {
                curDragPannel.SpringTo(-3);
            }
        };

        btn_right.onClick += delegate(GameObject go)
        {
            if (curDragPannel.curGridIndex <= 9)
            {
                curDragPannel.SpringTo(3);
            }
        };

        btn_StartREC.onClick += OnClickBtnStartREC;
    }

    void OnClickBtnStartREC(GameObject go)
    {
        if (!startRecord)
        {
            // While startRecord is false, the press goes through a message box with OnOK as its
            // callback; otherwise OnOK runs at once.
            MessageBox.Show("tip", "Do not record more than 3 minute!!!", null, null, new MessageBox.MessageBoxCallBack(OnOK), null, false, MessageBox.MESSAGE_BOX_TYPE.OK_CANEL, MessageBox.MESSAGE_TYPE.TIP);
        }
        else
        {
            OnOK(null);
        }
    }

    void OnOK(object[] args)
    {
        startRecord = !startRecord;
        UpdateDes();
    }

    void UpdateDes()
    {
        // Chooses the button sprite and the SKBonjour call from the value startRecord has just
        // been given by OnOK.
        if (!startRecord)
        {
            btn_StartREC.transform.FindChild("sprite").GetComponent<UISprite>().spriteName = "kaishi";
            SKBonjour.StopRecord();
        }
        else
        {
            btn_StartREC.transform.FindChild("sprite").GetComponent<UISprite>().spriteName = "tingzhi";
            SKBonjour.StartRecord();
        }
    }

    void OnEnterPKCallBack()
    {
        TournamentStatusFrame frame = CommonUIManager.Instance.GetFrame(ID_FRAME.ID_TOURNAMENT_STATUS) as TournamentStatusFrame;
        frame.begin = true;
        frame.go_Result.SetActive(false);
        frame.lb_Count.gameObject.SetActive(true);

        // The label starts at 3 in the up position and tweens to down over one second, after which
        // the tween calls OnTimeEnd on the status frame.
        frame.CurTime = 3;
        frame.lb_Count.text = "3";
        frame.lb_Count.transform.localPosition = frame.up;
        TweenPosition pos = TweenPosition.Begin(frame.lb_Count.gameObject, 1.0f, frame.down);
        pos.method = UITweener.Method.EaseIn;
        pos.callWhenFinished = "OnTimeEnd";
        pos.eventReceiver = frame.gameObject;
    }

    void EnterPK()
    {
        pkbegin = true;
        CommonUIManager.Instance.ShowUI(ID_FRAME.ID_TOURNAMENT_STATUS, OnEnterPKCallBack , false );

         // The three-second delay matches the countdown started at 3 in OnEnterPKCallBack.
         Hero.MyHero.m_Controller.Invoke("OnBeginPK",3.0f);
    }

    void Udpate()
    {
        int num = ArenaManager.MyArenaManager.AddSlotCost;
        if (num > 0)
        {
            lb_cost.text = num.ToString();
        }
        else
        {
            lb_cost.text = Localization.instance.Get("Not");
        }
    }

    void UpdateOther()
    {
        // A negative time shows the fixed text 01:40.
        if ((int)ArenaManager.MyArenaManager.m_fPKLeftTime < 0)
        {
            lb_Time.text = "01:40";
            return;
        }
        // Whole seconds are formatted through a time of day; e.g. 75.6 becomes 75, then TimeSpan
        // 00:01:15, shown as 01:15.
        TimeSpan dt1 = new TimeSpan(0, 0, (int)ArenaManager.MyArenaManager.m_fPKLeftTime);
        lb_Time.text = Convert.ToDateTime(dt1.ToString()).ToString("mm:ss");
    }

    void Update()
    {
        UpdateOther();
        Udpate();
        if (!pkbegin)
        {
            // Runs every frame until the fight starts; for guild and Angell types it calls EnterPK
            // only once, since EnterPK sets pkbegin.
            if (ArenaManager.MyArenaManager.m_PkType == PKType.PK_Rank)
            {
                if (!go_trr.activeSelf)
                {
                    go_trr.SetActive(true);
                    CommonUIManager.Instance.UIBackEventFlag = AndroidBackKeyFlag.CLOSE_UI;
                }
                if (!go_HPRecover.activeSelf)
                {
                    go_HPRecover.SetActive(true);
                }
            }
            else if (ArenaManager.MyArenaManager.m_PkType == PKType.PK_Guild || ArenaManager.MyArenaManager.m_PkType == PKType.PK_Angell)
            {
                if (go_trr.activeSelf)
                {
                    go_trr.SetActive(false);
                    CommonUIManager.Instance.UIBackEventFlag = AndroidBackKeyFlag.QUIT_GAME;
                }
                if (go_HPRecover.activeSelf)
                {
                    go_HPRecover.SetActive(false);
                }
                EnterPK();
            }
        }
        else
        {
            // After the fight starts, the panel is hidden and the back key goes back to quitting.
            if (go_trr.activeSelf)
            {
                go_trr.SetActive(false);
                CommonUIManager.Instance.UIBackEventFlag = AndroidBackKeyFlag.QUIT_GAME;
            }
            
        }

        // Escape closes the panel only while the back-key flag is RETURN_UPPER_LEVEL.
        if (Input.GetKeyDown(KeyCode.Escape) && CommonUIManager.Instance.UIBackEventFlag == AndroidBackKeyFlag.RETURN_UPPER_LEVEL)
        {
            OnClose();
        }
    }
}
