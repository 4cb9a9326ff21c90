/*
 * One guild of OtherGuildListFrame: name, rank and score of its GuildPKInfo (SetItemValue), and
 * the highlight spr_Bk. A click reports the row's place among the list's rows (OnClickItem).
 */
using UnityEngine;

public class UIGuildInfoItem : MonoBehaviour
{
    public delegate void ClickItem(int index);

    public ClickItem OnClickItem;
    public Lite.Manager.GuildPKInfo m_GuildPKInfo;
    public UISprite spr_Bk;
    public UILabel lb_GuildName;
    public UILabel lb_Rank;
    public UILabel lb_Score;

    void Start()
    {
        UIEventListener.Get(gameObject).onClick += OnClickRow;
    }

    public void SetItemValue()
    {
        if (m_GuildPKInfo == null)
        {
            return;
        }
        lb_GuildName.text = m_GuildPKInfo.m_GuildName;
        lb_Rank.text = m_GuildPKInfo.m_nGuildRank.ToString();
        lb_Score.text = m_GuildPKInfo.m_nGuildScore.ToString();
    }

    // Not named OnClick: the click message would call it beside the listener's handler.
    void OnClickRow(GameObject go)
    {
        if (OnClickItem != null)
        {
            OnClickItem(RowIndex<UIGuildInfoItem>(transform));
        }
    }

    /// <summary>The place of a row among its parent's rows of the same kind (T).</summary>
    public static int RowIndex<T>(Transform row) where T : Component
    {
        int index = 0;
        Transform parent = row.parent;
        for (int i = 0; parent != null && i < parent.childCount; i++)
        {
            Transform child = parent.GetChild(i);
            if (child == row)
            {
                return index;
            }
            if (child.GetComponent<T>() != null)
            {
                index++;
            }
        }
        return 0;
    }
}
