/*
 * One row of the arena reward list (SimpleRankFrame): setting m_nIndex shows that ArenaWard row's
 * rank range and its courage medals and gems.
 */
using UnityEngine;

public class UISimpleRankElement : MonoBehaviour
{
    public UILabel lb_Rank;
    public UILabel lb_Medal;
    public UILabel lb_Gem;

    int m_Index = -1;

    public int m_nIndex
    {
        get { return m_Index; }
        set
        {
            m_Index = value;
            Refresh();
        }
    }

    void Refresh()
    {
        ArenaWard ward = ArenaWard.GetByIndex(m_Index);
        if (ward == null)
        {
            return;
        }
        // A one-rank row shows the rank alone, a wider one shows "4-10".
        lb_Rank.text = ward.MinRank == ward.MaxRank ? ward.MinRank.ToString() : ward.MinRank + "-" + ward.MaxRank;
        lb_Medal.text = ward.Medal.ToString();
        lb_Gem.text = ward.Gem.ToString();
    }
}
