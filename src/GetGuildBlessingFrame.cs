/*
 * The blessing screen: how many blessings the player has had and the contribution they give
 * (GuildManager.BlessingTime and ContributionValue), redrawn by RefreshLabel. Bless blesses the
 * member picked on the member screen; Collect takes the contribution the blessings gave.
 */
using Lite.Guild;
using UnityEngine;

public class GetGuildBlessingFrame : IFrame
{
    public static GetGuildBlessingFrame Instance;

    public UIEventListener btn_Close;
    public UILabel lab_BlessingTime;
    public UILabel lab_Contribution;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        CloseBy(btn_Close);
    }

    protected override void OnActive(bool active)
    {
        base.OnActive(active);
        if (active)
        {
            RefreshLabel();
        }
    }

    void OnBless()
    {
        GuildManager guild = GuildManager.Instance;
        if (guild.dic_GuildMemberList.ContainsKey(guild.SelectMemberID))
        {
            NetLogic.Instance.SendGuild(GuildEventEnum.UseZhuFu, Guild.BLESSING_ID, guild.dic_GuildMemberList[guild.SelectMemberID].m_roleID);
        }
    }

    void OnCollect()
    {
        NetLogic.Instance.SendGuild(GuildEventEnum.GetZhuFuContribution);
    }

    public void RefreshLabel()
    {
        lab_BlessingTime.text = GuildManager.Instance.BlessingTime.ToString();
        lab_Contribution.text = GuildManager.Instance.ContributionValue.ToString();
    }
}
