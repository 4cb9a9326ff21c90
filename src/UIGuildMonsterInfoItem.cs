/*
 * One row of GuildMonsterRankFrame: the member's place, name and damage (RefreshItem), and the
 * highlight spr_Bk. A click reports the row's place among the list's rows (OnClickItem).
 */
using UnityEngine;

public class UIGuildMonsterInfoItem : MonoBehaviour
{
    public delegate void ClickItem(int index);

    public ClickItem OnClickItem;
    public GuildMonsterMemberInfo m_GuildMonsterMemberInfo;
    public UISprite spr_Bk;
    public UILabel lb_Rank;
    public UILabel lb_RoleName;
    public UILabel lb_Damage;

    void Start()
    {
        UIEventListener.Get(gameObject).onClick += OnClickRow;
    }

    public void RefreshItem()
    {
        if (m_GuildMonsterMemberInfo == null)
        {
            return;
        }
        lb_Rank.text = m_GuildMonsterMemberInfo.m_RoleRank.ToString();
        lb_RoleName.text = m_GuildMonsterMemberInfo.m_RoleName;
        lb_Damage.text = m_GuildMonsterMemberInfo.m_Damage.ToString();
    }

    // Not named OnClick: the click message would call it beside the listener's handler.
    void OnClickRow(GameObject go)
    {
        if (OnClickItem != null)
        {
            OnClickItem(UIGuildInfoItem.RowIndex<UIGuildMonsterInfoItem>(transform));
        }
    }
}
