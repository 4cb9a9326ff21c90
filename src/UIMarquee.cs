/*
 * Drives a one-line announcement banner inside a clipped panel. Start subscribes OnMarquee to two
 * announcement sources and hides every child widget until a message arrives. OnMarquee keeps only
 * messages whose index matches this banner and schedules BeginMarque after the given delay.
 * BeginMarque re-enables the widgets, measures the new text and places the label at the start edge
 * for the chosen type. FixedUpdate then moves the label each step until the type's end condition
 * starts a colour tween, whose finish disables the widgets again. Entering a scene hides the
 * banner and stops all movement.
 */
using UnityEngine;

public enum MarqueeType
{
    RIGHT_LEFT_LOOP,
    LEFT_RIGHT_LOOP,
    LEFT_RIGHT_ONCE,
    RIGHT_LEFT_ONCE,

    DOWN_UP_ONCE,
}

public class UIMarquee : MonoBehaviour
{
    public UILabel lb;

    public UIPanel pannel;

    // 最大显示时间
    public float ExitTime = 3f;

    // 消失过度时间
    public float DispearTime = 0.5f;

    public float moveSpeed;

    /// <summary>
    /// Compared with the index passed to OnMarquee, so several banners can share the same
    /// announcement events.
    /// </summary>
    public int index;

    // label 长度
    float size;

    /// <summary>
    /// While true, FixedUpdate does nothing, so the label stays where it is until BeginMarque
    /// clears the flag.
    /// </summary>
    bool disapear;

    MarqueeType m_type = MarqueeType.RIGHT_LEFT_LOOP;
    
    // 剩余显示时间
    float mCurtIme;

    Vector3 m_lbInitPos;

    UIWidget[] ws;

    Transform m_LbTr;

    #region Monobehaivour

    void Start()
    {
        m_LbTr = lb.transform;
        // Unsubscribed in OnDestroy, so the singletons keep no reference to a destroyed banner.
        GlobalTools.Instance.OnMaquee += new GlobalTools.MarqueeDelegate(OnMarquee);
        UIAnnouncementTools.Instance.OnMaquee += new UIAnnouncementTools.MarqueeDelegate(OnMarquee);
        InitSize();
        ResetPos();
        mCurtIme = ExitTime;

        ws = gameObject.GetComponentsInChildren<UIWidget>();

        GameSceneManager.onEnterScene += OnEnterScene;
        // Disables every child widget so the banner stays invisible until the first matching
        // message.
        OnDisapearEnd(null);
    }

    void OnDestroy()
    {
        GlobalTools.Instance.OnMaquee -= new GlobalTools.MarqueeDelegate(OnMarquee);
        UIAnnouncementTools.Instance.OnMaquee -= new UIAnnouncementTools.MarqueeDelegate(OnMarquee);
        GameSceneManager.onEnterScene -= OnEnterScene;
    }

    void OnEnterScene()
    {
        OnDisapearEnd(null);
        disapear = true;
    }

    void BeginDisapear()
    {
        disapear = true;
        TweenColor tc = null;
        foreach (UIWidget w in ws)
        {
            var c = w.color;
            c.a = 0f;
            // All widgets fade together over DispearTime; only the last tween created gets the
            // finish callback.
            tc = TweenColor.Begin(w.gameObject, DispearTime, c);
        }

        if (null != tc)
        {
            tc.eventReceiver = gameObject;
            tc.callWhenFinished = "OnDisapearEnd";
        }
    }

    void OnDisapearEnd(UITweener t)
    {
        // Looks up the child widgets again here rather than using the cached array.
        UIWidget[] ws = gameObject.GetComponentsInChildren<UIWidget>();
        foreach (UIWidget w in ws)
        {
            w.enabled = false;
        }
    }

    void FixedUpdate()
    {
        if (disapear)
        {
            return;
        }

        switch (m_type)
        {
            case MarqueeType.RIGHT_LEFT_LOOP:
                UpdateR_L_L();
                break;
            case MarqueeType.LEFT_RIGHT_LOOP:
                UpdateL_R_L();
                break;
            case MarqueeType.LEFT_RIGHT_ONCE:
                UpdateL_R_N();
                break;
            case MarqueeType.RIGHT_LEFT_ONCE:
                UpdateR_L_N();
                break;
            case MarqueeType.DOWN_UP_ONCE:
                Update_D_U_N();
                break;
        }
    }

    void UpdateL_R_N()
    {
        var pos = m_LbTr.localPosition;
        // The panel clip width is clipRange.z; with a left pivot, x equal to half that width means
        // the whole label has left through the right edge.
        float toPos = pannel.clipRange.z / 2;
        if (pos.x < toPos)
        {
            pos.x += moveSpeed * Time.deltaTime;
            if (pos.x > toPos)
            {
                pos.x = toPos;
                // The final clamped position is still written below; the fade then hides the
                // banner.
                BeginDisapear();
            }

            m_LbTr.localPosition = pos;
        }
    }

    void Update_D_U_N()
    {
        var pos = m_LbTr.localPosition;
        // Rises from the start height of -30 set in ToInitPos; once it reaches 0 this test fails,
        // so the delayed fade is scheduled only once.
        if (pos.y < 0)
        {
            pos.y += moveSpeed * Time.deltaTime;
            if (pos.y >= 0)
            {
                pos.y = 0;
                Invoke("BeginDisapear", 1);
            }

            m_LbTr.localPosition = pos;
        }
    }

    void UpdateR_L_N()
    {
        var pos = m_LbTr.localPosition;
        // Example: clip width 400 and text size 200 give a target of -400, where the label's right
        // end has passed the left edge.
        float toPos = -size - pannel.clipRange.z / 2;
        if (pos.x > toPos)
        {
            pos.x -= moveSpeed * Time.deltaTime;
            if (pos.x < toPos)
            {
                pos.x = toPos;
                BeginDisapear();
            }
            else
            {
                // The position is written only while the label is still short of the target;
                // reaching it starts the fade.
                m_LbTr.localPosition = pos;
            }
        }
    }

    void UpdateR_L_L()
    {
        var pos = m_LbTr.localPosition;
        // Example: clip width 400 and size 200 restart the loop once x drops below -400, back at
        // the start x of 200.
        if (pos.x < -pannel.clipRange.z / 2 - size)
        {
            ToInitPos();
        }
        else
        {
            pos.x -= moveSpeed * Time.deltaTime;
            m_LbTr.localPosition = pos;
        }
    }

    void UpdateL_R_L()
    {
        var pos = m_LbTr.localPosition;
        if (pos.x > pannel.clipRange.z / 2)
        {
            ToInitPos();
        }
        else
        {
            pos.x += moveSpeed * Time.deltaTime;
            m_LbTr.localPosition = pos;
        }
    }

    #endregion

    void OnMarquee(MarqueeType type, int i, string text, float Delay)
    {
        // Messages for other banners are ignored.
        if (index != i)
        {
            return;
        }

        if (!gameObject.activeInHierarchy)
        {
            return;
        }

        m_type = type;

        lb.text = text;

        // Cancelling both pending calls lets a newer message replace one that is still waiting or
        // fading.
        CancelInvoke("BeginMarque");
        CancelInvoke("BeginDisapear");
        Invoke("BeginMarque", Delay);
    }

    void BeginMarque()
    {
        ResetGo();
        // Must follow the text change in OnMarquee so size matches the new message before ResetPos
        // uses it.
        InitSize();
        ResetPos();

        // Only the right-to-left loop gets a timed fade after ExitTime; the once types fade on
        // reaching their end, and the left-to-right loop keeps going.
        if (m_type == 0 || m_type == MarqueeType.RIGHT_LEFT_LOOP)
		{
			Invoke("BeginDisapear", ExitTime);
		}
    }

    void ResetGo()
    {
        foreach (UIWidget w in ws)
        {
            var c = w.color;
            c.a = 1f;
            TweenColor.Begin(w.gameObject, DispearTime, c);
            w.enabled = true;
        }
        // Restarts FixedUpdate movement.
        disapear = false;
    }

    void ToInitPos()
    {
        Vector3 initPos = Vector3.zero;
        switch (m_type)
        {
            case MarqueeType.LEFT_RIGHT_LOOP:
            case MarqueeType.LEFT_RIGHT_ONCE:
                lb.pivot = UIWidget.Pivot.Left;
                // Starts with the label's right end on the left clip edge, so it slides in from
                // the left.
                initPos.x = -pannel.clipRange.z / 2 - size;
                break;
            case MarqueeType.RIGHT_LEFT_LOOP:
            case MarqueeType.RIGHT_LEFT_ONCE:
                initPos.x = pannel.clipRange.z / 2;
                lb.pivot = UIWidget.Pivot.Left;
                break;
            case MarqueeType.DOWN_UP_ONCE:
                initPos.x = 0;
                initPos.y = -30;
                lb.pivot = UIWidget.Pivot.Center;
                break;
        }
        m_LbTr.localPosition = initPos;
    }

    void InitSize()
    {
        var vec2 = lb.font.CalculatePrintedSize(lb.text, true, UIFont.SymbolStyle.Uncolored);
        // Example: a printed width of 10 with a label scale of 20 gives a size of 200.
        size = vec2.x * m_LbTr.localScale.x;
    }

    void ResetPos()
    {
        ToInitPos();
    }
}
