/*
 * The player's guild screen: the guild's name, level, gold, member count and purpose, the
 * player's contribution and activity, and one row per member (name, level, duty, contribution,
 * blessed today). GuildManager opens it with the member list and calls the redraw of what a reply
 * changed. A row picks its member (GuildManager.SelectMemberID), whom Promote, Demote, Transfer
 * and Expel ask for; Exit leaves the guild; the purpose and the join power are sent from their
 * inputs. Its other buttons lead on to the store, the donation, the personal and the guild's
 * skills, blessing and activity screens.
 */
using System.Collections.Generic;
using Lite.Guild;
using UnityEngine;

public class GuildMemberListFrame : IFrame
{
    public static GuildMemberListFrame Instance;

    public UIEventListener btn_Close;
    public UILabel lab_GuildName;
    public UILabel lab_GuildLevel;
    public UILabel lab_GuildGold;
    public UILabel lab_MemberCount;
    public UILabel lab_Purpose;
    public UILabel lab_MyContribution;
    public UILabel lab_MyActive;
    public UILabel[] lab_Members;
    public UIInput ip_Purpose;
    public UIInput ip_Power;

    private Dictionary<long, GuildMemberInfo> m_Members = new Dictionary<long, GuildMemberInfo>();

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        CloseBy(btn_Close);
        foreach (UILabel row in lab_Members)
        {
            UIEventListener.Get(row.gameObject).onClick += OnClickMember;
        }
    }

    protected override void OnActive(bool active)
    {
        base.OnActive(active);
        if (active)
        {
            Init(GuildManager.Instance.dic_GuildMemberList);
        }
    }

    public void Init(Dictionary<long, GuildMemberInfo> members)
    {
        m_Members = members;
        SetLabelValue();
        ShowMembers();
    }

    /// <summary>The guild's values and the player's own contribution and activity.</summary>
    public void SetLabelValue()
    {
        Lite.Manager.GuildInfo guild = GuildManager.Instance.GuildInfo;
        if (guild != null)
        {
            lab_GuildName.text = guild.m_guildName;
            lab_GuildLevel.text = "Lv." + GuildManager.Instance.GetGuildLevel(guild.m_guildID);
            lab_GuildGold.text = guild.m_guildGold.ToString();
            lab_MemberCount.text = m_Members.Count + "/" + guild.m_peopleMax;
            lab_Purpose.text = guild.m_announcement;
        }
        GuildMemberInfo me = MyEntry();
        lab_MyContribution.text = me != null ? me.m_contribution.ToString() : "0";
        lab_MyActive.text = me != null ? me.m_dayActivePoint.ToString() : "0";
    }

    private GuildMemberInfo MyEntry()
    {
        foreach (GuildMemberInfo info in m_Members.Values)
        {
            if (info.m_roleID == Hero.MyHero.RoleId)
            {
                return info;
            }
        }
        return null;
    }

    /// <summary>One row per member in the list's order; the rows left over are hidden.</summary>
    private void ShowMembers()
    {
        int i = 0;
        foreach (GuildMemberInfo info in m_Members.Values)
        {
            if (i >= lab_Members.Length)
            {
                break;
            }
            lab_Members[i].gameObject.SetActive(true);
            lab_Members[i].text = string.Format(Localization.Localize("GuildMemberRow"), info.m_roleName, info.m_roleLevel,
                Localization.Localize("GuildDuty" + info.m_duty), info.m_contribution, info.m_IsZhuFu ? Localization.Localize("GuildBlessed") : string.Empty);
            i++;
        }
        for (; i < lab_Members.Length; i++)
        {
            lab_Members[i].gameObject.SetActive(false);
        }
    }

    void OnClickMember(GameObject go)
    {
        int row = System.Array.IndexOf(lab_Members, go.GetComponent<UILabel>());
        GuildManager.Instance.SelectMemberID = new List<long>(m_Members.Keys)[row];
    }

    void OnPromotion()
    {
        GuildManager.Instance.Promotion();
    }

    void OnDemotion()
    {
        GuildManager.Instance.Demotion();
    }

    void OnTransfer()
    {
        GuildManager.Instance.GuildTransfer();
    }

    void OnExpel()
    {
        GuildManager.Instance.ExpelGuildMember();
    }

    void OnExit()
    {
        GuildManager.Instance.ExitGuild();
    }

    void OnPurpose()
    {
        GuildManager.Instance.ModilyPurpose(ip_Purpose.text);
    }

    void OnPower()
    {
        int power;
        int.TryParse(ip_Power.text, out power);
        GuildManager.Instance.ModilyPower(power);
    }

    void OnStore()
    {
        GuildStoreManage.Instance.GetGuildStoreList();
    }

    /// <summary>The personal guild skills.</summary>
    void OnSkill()
    {
        ShowSkills(GuildSkillType.oneSkill);
    }

    /// <summary>The guild's skills, which only the chairman opens and raises.</summary>
    void OnGuildSkill()
    {
        ShowSkills(GuildSkillType.allSkill);
    }

    void ShowSkills(GuildSkillType type)
    {
        GuildSkillManager.MyGuildSkillManager.SkillType = type;
        CommonUIManager.Instance.ShowUI(ID_FRAME.ID_GUILD_SKILL_FRAME);
    }

    /// <summary>The blessing screen opens with the reply of the blessing info.</summary>
    void OnBlessing()
    {
        NetLogic.Instance.SendGuild(GuildEventEnum.GetZhuFuInfo);
    }

    /// <summary>The activity screen opens with the reply of the mission info.</summary>
    void OnActivity()
    {
        NetLogic.Instance.SendGuild(GuildEventEnum.GetGuildActiveInfo);
    }

    public void RefershItemBlessingState(long memberID)
    {
        ShowMembers();
    }

    public void RefershItemContribution(long memberID)
    {
        ShowMembers();
        SetLabelValue();
    }

    /// <summary>Adds the change of the player's activity to the player's row.</summary>
    public void RefreshPlayerActive(int change)
    {
        GuildMemberInfo me = MyEntry();
        if (me != null)
        {
            me.m_dayActivePoint += change;
            me.m_allActivePoint += change;
        }
        SetLabelValue();
    }

    public void RefreshPurpose(string purpose)
    {
        lab_Purpose.text = purpose;
    }
}
