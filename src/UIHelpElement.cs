/*
 * Fills one row of the daily helper task list from an AssistantAction. Assigning M_Action redraws
 * the title key, the current/max progress text and slider, the points reward and the done tick. A
 * finished task shows the tick and hides the button; an unfinished one shows the button and passes
 * it the action's UI type to open.
 */
using UnityEngine;

public class UIHelpElement : MonoBehaviour
{
    // 該任輔助行為的標題
    public UILocalize loc_Cols;

    // 用於表現當前進度
    public UISlider sd_col2;
    public UILabel lb_col2;

    // 該任務的行為積分
    public UILabel lb_num;

    // 指向的按鈕
    public UIActionTypeOpenFrame btn;

    // 完成標識
    public GameObject go_tag;

    /// <summary>
    /// 該輔助行為的數據
    /// </summary>
    private AssistantAction m_Action;

    /// <summary>
    /// 該輔助類型的內存數據
    /// </summary>
    public AssistantAction M_Action
    {
        set
        {
            m_Action = value;
            UpdateShow();
        }
    }

    /// <summary>
    /// 背景
    /// </summary>
    public UISprite bk;

    /// <summary>
    /// 數據刷新方法
    /// </summary>
    private void UpdateShow()
    {
        // 刷新活動描述
        loc_Cols.Key = m_Action.m_Name;

        // 紀錄刷新條
        lb_col2.text = m_Action.m_nCurrentTime.ToString() + "/" + m_Action.m_nMaxTime.ToString();
        // Progress is a plain ratio; 3 of 5 gives 0.6 on the slider and "3/5" on the label.
        sd_col2.sliderValue = (float)m_Action.m_nCurrentTime / (float)m_Action.m_nMaxTime;

        // 是否物件標誌打鉤選中
        go_tag.SetActive(m_Action.m_bStatus);
        // The tick and the button are always shown opposite to each other.
        btn.gameObject.SetActive(!m_Action.m_bStatus);

        // 積分刷新
        lb_num.text = "+" + m_Action.m_nActivePoint.ToString();

        // Positive points are shown green; zero or less use the fixed hex colour.
        if (m_Action.m_nActivePoint > 0)
        {
            lb_num.color = Color.green;
        }
        else
        {
            lb_num.color = NGUIMath.HexToColor(0xffc6caff);
        }

        // 刷新到按鈕的信息 
        btn.m_type = m_Action.m_UIType;
    }
}
