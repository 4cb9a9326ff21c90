/*
 * The arena fight status overlay: the countdown before a fight and the result panel. The
 * pre-fight screen (FightAttrAddFrame) starts the countdown at 3 with the count label tweening
 * from up to down; each finished tween calls OnTimeEnd, which counts on to 1 and then hides the
 * count as the fight starts.
 */
using UnityEngine;

public class TournamentStatusFrame : IFrame
{
    public GameObject go_Result;
    public UILabel lb_Count;
    public Vector3 up = new Vector3(0f, 100f, 0f);
    public Vector3 down = Vector3.zero;

    /// <summary>Set when the countdown has been started.</summary>
    public bool begin;
    /// <summary>The number the count label shows.</summary>
    public int CurTime;

    void OnTimeEnd()
    {
        CurTime--;
        if (CurTime > 0)
        {
            lb_Count.text = CurTime.ToString();
            lb_Count.transform.localPosition = up;
            TweenPosition pos = TweenPosition.Begin(lb_Count.gameObject, 1.0f, down);
            pos.method = UITweener.Method.EaseIn;
            pos.callWhenFinished = "OnTimeEnd";
            pos.eventReceiver = gameObject;
        }
        else
        {
            lb_Count.gameObject.SetActive(false);
        }
    }
}
