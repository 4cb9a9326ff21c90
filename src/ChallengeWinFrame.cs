/*
 * Shows a finished round's rewards: experience, courage medals and SP, a gem row only when
 * first-clear gems are above zero, and a multi-reward label when that reward is open. In
 * auto-challenge mode the frame schedules close after 15 seconds. Close hides the frame and starts
 * the next round unless one has already begun.
 */
using UnityEngine;

public class ChallengeWinFrame : IFrame
{
    public UILabel lb_Exp;
    public UILabel lb_PoValue;
    public UILabel lb_Courage;
    public UILabel lb_MultiReward;
    public UIEventListener btn_Close;
    public UILabel lb_GemNum;
    public override void OnLoad()
    {
        base.OnLoad();
        btn_Close.onClick += (GameObject go) =>
            {
                CommonUIManager.Instance.HideTop();
            };
    }
    protected override void Update()
    {
        base.Update();
        if (Input.GetKeyDown(KeyCode.Escape) && CommonUIManager.Instance.UIBackEventFlag == AndroidBackKeyFlag.CLOSE_UI)
            OnClose();
    }
    private void OnClose()
    {
        CommonUIManager.Instance.HideTop();
    }
    protected override void OnActive(bool active)
    {
        base.OnActive(active);
        if (active)
        {
            Hero.PlaySound(215);
            lb_Exp.text = CopyManager.MyCopyManager.RoundRewardExp.ToString();            
            lb_Courage.text = CopyManager.MyCopyManager.RoundRewardMedal.ToString(); 
            lb_PoValue.text = CopyManager.MyCopyManager.RoundRewardSP.ToString();
            if(CopyManager.MyCopyManager.RoundRewardFirstGem > 0)
            {
                // The gem row is shown or hidden through the label's parent, so its icon goes with
                // it.
                lb_GemNum.gameObject.transform.parent.gameObject.SetActive(true);
                lb_GemNum.text = CopyManager.MyCopyManager.RoundRewardFirstGem.ToString();
            }
            else
            lb_GemNum.gameObject.transform.parent.gameObject.SetActive(false);

            if (CopyManager.MyCopyManager.m_bAutoChallenge)
            {
                // Invoke finds the method by the name "close", so renaming close stops
                // auto-continue.
                Invoke("close", 15.0f);
            }
            if (CopyManager.MyCopyManager.IsOpenMultiRward)
            {
                lb_MultiReward.gameObject.SetActive(true);
            }
            else
            {
                lb_MultiReward.gameObject.SetActive(false);
            }
        }
    }
    public void close()
    {
        // Auto mode is checked again because it may have been turned off during the 15-second
        // wait.
        if (CopyManager.MyCopyManager.m_bAutoChallenge)
        {
            // If a turn has already begun, the frame stays open and no second round is requested.
            if (!CopyManager.MyCopyManager.m_MonsterCreator.TurnBegin)
            {
                CommonUIManager.Instance.HideTop();
                CopyManager.MyCopyManager.ApplyStartRound();
            }
        }
    }
}
