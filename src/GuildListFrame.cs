/*
 * The guild list screen: one row per guild of the page (name, level, members, chairman) and the
 * page number. Previous / Next ask GuildManager for that page as a page click, so the reply only
 * redraws this screen (ShowItem); past the last page GuildManager steps PageNum back. A row picks
 * its guild (GuildManager.SelectGuildID), which Join asks to join; Create asks for a new guild of
 * the name typed in ip_GuildName once the hero has the level, gems and gold that a guild costs.
 */
using System.Collections.Generic;
using UnityEngine;

public class GuildListFrame : IFrame
{
    public static GuildListFrame Instance;

    public UIEventListener btn_Close;
    public UIEventListener btn_Previous;
    public UIEventListener btn_Next;
    public UILabel lab_PageNum;
    public UILabel[] lab_Guilds;
    public UIInput ip_GuildName;

    /// <summary>The page shown, from 0.</summary>
    public int PageNum = 0;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        CloseBy(btn_Close);
        btn_Previous.onClick += OnClickBtnPrevious;
        btn_Next.onClick += OnClickBtnNext;
        foreach (UILabel row in lab_Guilds)
        {
            UIEventListener.Get(row.gameObject).onClick += OnClickGuild;
        }
    }

    protected override void OnActive(bool active)
    {
        base.OnActive(active);
        if (active)
        {
            ShowItem(GuildManager.Instance.dic_GuildList);
        }
    }

    public void ShowItem(Dictionary<int, Lite.Manager.GuildInfo> guilds)
    {
        int i = 0;
        foreach (Lite.Manager.GuildInfo info in guilds.Values)
        {
            if (i >= lab_Guilds.Length)
            {
                break;
            }
            lab_Guilds[i].gameObject.SetActive(true);
            lab_Guilds[i].text = string.Format(Localization.Localize("GuildListRow"), info.m_guildName, GuildLevelOf(info), info.m_addPeople, info.m_peopleMax, info.m_guildChairman);
            i++;
        }
        for (; i < lab_Guilds.Length; i++)
        {
            lab_Guilds[i].gameObject.SetActive(false);
        }
        lab_PageNum.text = (PageNum + 1).ToString();
    }

    private static int GuildLevelOf(Lite.Manager.GuildInfo info)
    {
        int level = 0;
        foreach (GuildConfig config in GuildConfig.dic.Values)
        {
            level = config.GuildID;
            if (info.m_guildExp < config.GuildExp)
            {
                break;
            }
        }
        return level;
    }

    void OnClickGuild(GameObject go)
    {
        int row = System.Array.IndexOf(lab_Guilds, go.GetComponent<UILabel>());
        GuildManager.Instance.SelectGuildID = new List<int>(GuildManager.Instance.dic_GuildList.Keys)[row];
    }

    void OnJoin()
    {
        GuildManager.Instance.JoinGuild(GuildManager.Instance.SelectGuildID);
    }

    void OnCreate()
    {
        if (Hero.MyHero.Level < GuildManager.Instance.GetCreateGuildLevel)
        {
            UIFontEffectManager.AddFontEffect("LevelLow");
            return;
        }
        if (Hero.MyHero.Gem < GuildManager.Instance.GetCreateGuildGem)
        {
            UIFontEffectManager.AddFontEffect("NotEnoughGem");
            return;
        }
        if (Hero.MyHero.Gold < GuildManager.Instance.GetCreateGuildGold)
        {
            UIFontEffectManager.AddFontEffect("NotEnoughMoney");
            return;
        }
        GuildManager.Instance.CreateGuild(ip_GuildName.text);
    }

    void OnClickBtnPrevious(GameObject go)
    {
        if (PageNum <= 0)
        {
            UIFontEffectManager.AddFontEffect("IsFirstPage");
            return;
        }
        PageNum--;
        GuildManager.Instance.IsPageClick = true;
        GuildManager.Instance.GetGuildList(PageNum);
    }

    void OnClickBtnNext(GameObject go)
    {
        PageNum++;
        GuildManager.Instance.IsPageClick = true;
        GuildManager.Instance.GetGuildList(PageNum);
    }
}
