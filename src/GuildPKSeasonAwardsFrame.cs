/*
 * The guild-war season award screen: the guild's and the player's season rank and whether the
 * season gift is taken (SetGuildPKSeasonGiftState, from GuildManager's season values).
 */
using UnityEngine;

public class GuildPKSeasonAwardsFrame : IFrame
{
    public static GuildPKSeasonAwardsFrame My;

    public UIEventListener btn_Close;
    public UILabel lab_GuildRank;
    public UILabel lab_MemberRank;
    public UILabel lab_State;

    void Awake()
    {
        My = this;
    }

    void Start()
    {
        CloseBy(btn_Close);
    }

    public void SetGuildPKSeasonGiftState()
    {
        lab_GuildRank.text = GuildManager.Instance.m_GuildPKSeasonRank.ToString();
        lab_MemberRank.text = GuildManager.Instance.m_GuildPKSeasonMemberRank.ToString();
        lab_State.text = Localization.Localize(GuildManager.Instance.m_IsGetGuildPKSeasonReward ? "SeasonGiftTaken" : "SeasonGiftNotTaken");
    }
}
