/*
 * One row of the challenge ranking list (ChallengeListFrame): setting CPI shows the row's number,
 * the player's name, level and best turn.
 */
using UnityEngine;

public class UIChalengeListSlot : MonoBehaviour
{
    public UILabel lb_Index;
    public UILabel lb_Name;
    public UILabel lb_Level;
    public UILabel lb_Record;

    /// <summary>The row's number, counted from 1; set before CPI.</summary>
    public int index;

    ChallengePlayerInfo m_Info;

    public ChallengePlayerInfo CPI
    {
        get { return m_Info; }
        set
        {
            m_Info = value;
            Refresh();
        }
    }

    void Refresh()
    {
        if (m_Info == null)
        {
            return;
        }
        lb_Index.text = index.ToString();
        lb_Name.text = m_Info.m_Name;
        lb_Level.text = m_Info.m_nLevel.ToString();
        lb_Record.text = m_Info.m_nRecord.ToString();
    }
}
