/*
 * Lists guild skills for either personal training or the guild-wide set, and lets the player open
 * a locked skill or raise an opened one. Initialize builds one list item per skill from the role
 * data chosen by GuildSkillManager's SkillType. Selecting an item goes through HandleRefresh,
 * which stores the skill in tempguildskill and fills the detail panel through UpdateContent. The
 * action button then asks for confirmation. The callbacks check every cost type against the
 * player's or the guild's balance before sending the open or level-up request. The upgrade cost
 * for each cost type is a quadratic in the next level, built from three CostNum coefficients.
 */
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// 公会技能升级和开启界面
/// </summary>
public class GuildSkillFrame : IFrame
{
    /// <summary>
    /// Keeps the first instance that wakes; later instances do not replace it.
    /// </summary>
    public static GuildSkillFrame Instance;
    public UIListCreateChild contentpanel;
    public List<UISprite> sp_bgs = new List<UISprite>();
    public UILabel lb_title;
    public UILabel lb_currentskill;
    public UILabel lb_nextskill;
    public UILabel lb_update;
    public UILabel lb_currentcost;
    public UILabel lb_nextcost;
    public UISprite sp_current;
    public UISprite sp_next;
    public UILabel lb_studyorlearn;
    public UILabel lb_limitguildLV;
    public UIEventListener btn_studyorlearn;
    public UILocalize lb_skilldes;
    /// <summary>
    /// List position of the last selected skill, used by Initialize to reopen that item.
    /// </summary>
    int index = 0;
    /// <summary>
    /// Skill currently shown in the detail panel; set only by HandleRefresh and read by the button
    /// handler and both confirmation callbacks.
    /// </summary>
    GuildPersonalSkill tempguildskill =null;

    void Awake()
    {
        if (Instance == null)
            Instance = this;
    }
    public override void OnLoad()
    {
        base.OnLoad();
       
            btn_studyorlearn.onClick += StudyOrLearn;
    }

    /// <summary>
    /// 学习或者开启技能
    /// </summary>
    /// <param name="go"></param>
    void StudyOrLearn(GameObject go)
    {

        // Nothing happens until an item has been selected through HandleRefresh.
        if (tempguildskill == null) return;
        //权限判断
        if (GuildSkillManager.MyGuildSkillManager.SkillType == GuildSkillType.allSkill && GuildManager.Instance.GuildInfo.m_guildChairman != Hero.MyHero.myRoleData.RoleName)
        {
            // In guild-wide mode only the member whose role name equals the guild chairman's may
            // act; anyone else gets a tip and no dialog.
            UIFontEffectManager.AddFontEffect("NoOperateRight");
            return;
        }
        // Opened skills go to the level-up confirmation and unopened ones to the open
        // confirmation; the cost checks run in the callbacks passed to the message box, not here.
        if (tempguildskill.m_bOpened)//升级技能
        {
            MessageBox.Show("tip", "IsLearnGuildSkill", null, null, LearnSkillCallBack, null, true);
        }
        else//开启技能
        {
            MessageBox.Show("tip", "IsOpenGuildSkill", null, null, OpenSkillCallBack, null, true);
        }


    }

    void LearnSkillCallBack(object[] args)
    {
        // An upgrade is only requested below MaxLv; at MaxLv the guild-level tip is shown instead.
        if (tempguildskill.Level < tempguildskill.MaxLv)
        {
            //货币类型判断是否充足
            for (int i = 0; i < tempguildskill.UpDateCostType.Length; i++)
            {
                // Each entry of UpDateCostType is checked against its matching balance, using
                // CalculateCost for the same index. The first shortfall shows its tip and returns,
                // so no request is sent. Types outside the listed cases are not checked.
                switch ((MoneyType)tempguildskill.UpDateCostType[i])
                {
                    case MoneyType.MoneyType_GuildContribution: //公会贡献
                        if (GuildManager.Instance.GetGuildContribution(Hero.MyHero.RoleId) < CalculateCost(i))
                        {
                            UIFontEffectManager.AddFontEffect("NotEnoughGuildContribution");
                            return;
                        }
                        break;
                    case MoneyType.MoneyType_Gold:
                        if (Hero.MyHero.Gold < CalculateCost(i))
                        {
                            UIFontEffectManager.AddFontEffect("NotEnoughMoney");
                            return;
                        }
                        break;
                    case MoneyType.MoneyType_Gem:
                        if (Hero.MyHero.Gem < CalculateCost(i))
                        {
                            UIFontEffectManager.AddFontEffect("NotEnoughGem");
                            return;
                        }
                        break;
                    case MoneyType.MoneyType_GuildMerit: //公会功勋
                        if (Hero.MyHero.RoleLoginData.GuildcCrrency < CalculateCost(i))
                        {
                            UIFontEffectManager.AddFontEffect("NotEnoughsoulCrystal");
                            return;
                        }
                        break;
                    case MoneyType.MoneyType_GuildGlod: //公会资金
                        if (GuildManager.Instance.GuildInfo.m_guildGold < CalculateCost(i))
                        {
                            UIFontEffectManager.AddFontEffect("guildGoldInsufficient");
                            return;
                        }
                        break;
                    default:
                        break;

                }

            }
            // Reached only when every listed cost is covered; the request carries the skill id and
            // the current mode.
            GuildSkillManager.MyGuildSkillManager.ApplyUpSkillLevel(tempguildskill.id, GuildSkillManager.MyGuildSkillManager.SkillType);
        }
        else
        {
            UIFontEffectManager.AddFontEffect("NotEnoughGuildLevel");
        }
    }
    void OpenSkillCallBack(object[] args)
    {
        // Opening costs are flat: OpenCostValue[i] is compared directly with no level scaling, and
        // the first failing check returns without a request.
        for (int i = 0; i < tempguildskill.OpenCostType.Length; i++)
        {
            switch ((MoneyType)tempguildskill.OpenCostType[i])
            {
                case MoneyType.MoneyType_GuildContribution: //公会贡献
                    if (GuildManager.Instance.GetGuildContribution(Hero.MyHero.RoleId) < (tempguildskill.OpenCostValue[i]))
                    {
                        UIFontEffectManager.AddFontEffect("NotEnoughGuildContribution");
                        return;
                    }
                    break;
                case MoneyType.MoneyType_Gold:
                    if (Hero.MyHero.Gold < tempguildskill.OpenCostValue[i])
                    {
                        UIFontEffectManager.AddFontEffect("NotEnoughMoney");
                        return;
                    }
                    break;
                case MoneyType.MoneyType_Gem:
                    if (Hero.MyHero.Gem < tempguildskill.OpenCostValue[i])
                    {
                        UIFontEffectManager.AddFontEffect("NotEnoughGem");
                        return;
                    }
                    break;
                case MoneyType.MoneyType_GuildMerit: //公会功勋
                    if (Hero.MyHero.RoleLoginData.GuildcCrrency < tempguildskill.OpenCostValue[i])
                    {
                        UIFontEffectManager.AddFontEffect("NotEnoughsoulCrystal");
                        return;
                    }
                    break;
                case MoneyType.MoneyType_GuildGlod: //公会资金
                    if (GuildManager.Instance.GuildInfo.m_guildGold < tempguildskill.OpenCostValue[i])
                    {
                        UIFontEffectManager.AddFontEffect("guildGoldInsufficient");
                        return;
                    }
                    break;
                default:
                    break;
            }

        }
        GuildSkillManager.MyGuildSkillManager.ApplyOpenGuildSkill(tempguildskill.id, GuildSkillManager.MyGuildSkillManager.SkillType);

    }
    private int CalculateCost(int m_nIndex)
    {
        int m_ncost = 0;
        // There are three coefficients per cost type, so the coefficients for index i start at
        // CostNum[3i].
        int _index = m_nIndex * 3;
        // Returns 0 once the next level, Level + 1, is above MaxLv.
        if (tempguildskill.Level + 1 <= tempguildskill.MaxLv)
        {
            // Cost is a·n² + b·n + c with n = Level + 1. For index 1 with CostNum[3..5] = {2, 3,
            // 4} and Level 2, n = 3 gives 2·9 + 3·3 + 4 = 31.
            m_ncost = tempguildskill.CostNum[_index] * (tempguildskill.Level + 1) * (tempguildskill.Level + 1) + tempguildskill.CostNum[_index + 1] * (tempguildskill.Level + 1) + tempguildskill.CostNum[_index + 2];
        }
        return m_ncost;
    }
    protected override void OnActive(bool active)
    {
        base.OnActive(active);
        // Rebuilds the list each time the frame is shown.
        if (active)
        {
            Initialize();
        }

    }
    public void Initialize()
    {
        Dictionary<int, GuildPersonalSkill> dic=null;
        // Personal training skills come from m_GuildTrainning and guild-wide skills from
        // m_GuildOpenSkill. Any other mode leaves dic null, and the list is left as it was.
        switch (GuildSkillManager.MyGuildSkillManager.SkillType)
        {
            case GuildSkillType.oneSkill:
                dic = Hero.MyHero.myRoleData.m_GuildTrainning;
                lb_skilldes.Key = "guildPersonalskill";
                break;
            case GuildSkillType.allSkill:
                dic = Hero.MyHero.myRoleData.m_GuildOpenSkill;
                lb_skilldes.Key = "guildGroupskill";
                break;
            default: break;
        }

        if (dic != null && dic.Count > 0)
        {
            // Creates one child per skill and fills them in dictionary enumeration order, so
            // childs[k] matches the k-th value.
            contentpanel.Create(dic.Count);
            List<GameObject> childs = contentpanel.Childs;
            int k = 0;
            // sp_bgs is rebuilt here. Only items whose IsBiggerThanGuild is false add their
            // background, so HandleRefresh can select only those items.
            sp_bgs.Clear();
            // index falls back to the first item unless the previously selected skill is found
            // again by reference.
            index = 0;
            foreach (GuildPersonalSkill guildskill in dic.Values)
            {
                GuildSkillListboxItem guildskillitem = childs[k].GetComponent<GuildSkillListboxItem>();
                guildskillitem.GuildSkill = guildskill;
                guildskillitem.RefreshItem();
                if (!guildskillitem.IsBiggerThanGuild)
                    sp_bgs.Add(guildskillitem.sp_bg);
                //用于跳转到上次按扭的位置
                if (tempguildskill == guildskill)
                {
                    index = k;
                }
                k++;
            }
          
            // Opens the remembered item, or the first one when no earlier selection matches.
            childs[index].GetComponent<GuildSkillListboxItem>().OpenContent();
        }


    }
    /// <summary>
    /// 刷新等级调到第一个
    /// </summary>
    public void ResetPostion()
    {
        // Scrolls the skill list back to its start.
        UIDraggablePanel drag = contentpanel.GetComponent<UIDraggablePanel>();
        drag.ResetPosition();
    }

    public void UpdateContent(GuildPersonalSkill guildskill)
    {
        // Fills the detail panel for one skill: title, effect text, button label, and up to two
        // cost icons with their amounts.
        lb_title.text = Localization.Localize(guildskill.Name);
        if (guildskill.m_bOpened)//判断技能是否已经开始
        {
            lb_limitguildLV.gameObject.SetActive(true);
            lb_limitguildLV.text = string.Format(Localization.Localize("GuildLevelLV"), guildskill.GuildLimitLV);
            // The current and next-level lines share one localized format, filled with AttrNum and
            // NextAttrNum.
            lb_currentskill.text = string.Format(Localization.Localize(guildskill.Desc[0]), guildskill.AttrNum);
            btn_studyorlearn.gameObject.SetActive(true);
            lb_studyorlearn.text = Localization.Localize("Learning");
            // 下一级技能消耗
            if (guildskill.Level < guildskill.MaxLv)
            {
                // Displayed costs use the next level temlv. With CostNum[0..2] = {10, 0, 100} and
                // Level 4, temlv 5 gives 10·25 + 0 + 100 = 350. The second cost type uses
                // CostNum[3..5] the same way.
                int temlv = guildskill.Level + 1;
                lb_nextskill.text = string.Format(Localization.Localize(guildskill.Desc[0]), guildskill.NextAttrNum);
                 //升级1消耗
                if (guildskill.UpDateCostType.Length >= 1)
                {
                    lb_currentcost.gameObject.SetActive(true);
                    sp_current.gameObject.SetActive(true);
                    //图标
                    string  iconname01 = string.Empty;
                    // The icon name is taken only when itemconfig.dic knows the cost type;
                    // otherwise an empty sprite name is looked up.
                    if (itemconfig.dic.ContainsKey(guildskill.UpDateCostType[0]))
                    {
                        iconname01 = guildskill.GetUpdateCostIconName[0];
                    }
                    // The sprite is assigned later, when the atlas lookup calls SpCostLoad.
                    GameConfig.Instance.IconSet.FindAtlasBySpriteName(iconname01, SpCostLoad);
                    lb_currentcost.text = (guildskill.CostNum[0] * (temlv * temlv) + guildskill.CostNum[1] * temlv + guildskill.CostNum[2]).ToString();
                }
                else
                {
                    // With no upgrade cost types, both cost rows are hidden but the button stays
                    // visible.
                    lb_currentcost.gameObject.SetActive(false);
                    sp_current.gameObject.SetActive(false);
                    lb_nextcost.gameObject.SetActive(false);
                    sp_next.gameObject.SetActive(false);
                }
                if (guildskill.UpDateCostType.Length >= 2)
                {
                    lb_nextcost.gameObject.SetActive(true);
                    sp_next.gameObject.SetActive(true);
                    //图标
                    string iconname02 = string.Empty;
                    if (itemconfig.dic.ContainsKey(guildskill.UpDateCostType[1]))
                    {
                        iconname02 = guildskill.GetUpdateCostIconName[1];
                    }
                    GameConfig.Instance.IconSet.FindAtlasBySpriteName(iconname02, SpNextCostLoad);
                    lb_nextcost.text = (guildskill.CostNum[3] * (temlv * temlv) + guildskill.CostNum[4] * temlv + guildskill.CostNum[5]).ToString();
                }
                else
                {
                    lb_nextcost.gameObject.SetActive(false);
                    sp_next.gameObject.SetActive(false);
                }
            }
            else
            {
                // At MaxLv there is no next level, so the next-level text, the costs and the
                // button are hidden.
                DisactiveObjects();
            }
            

            
        }
        else
        {
            //还没开启
            lb_limitguildLV.gameObject.SetActive(false);
            // For a locked skill the guild level line is hidden, an opening hint replaces the
            // effect text, and the button is labelled for studying.
            lb_limitguildLV.text = string.Empty;
            //技能效果描述
            lb_currentskill.text = Localization.Localize("GuildSkillOpenTip");
            lb_nextskill.text = string.Empty;
            btn_studyorlearn.gameObject.SetActive(true);
            lb_studyorlearn.text = Localization.Localize("Study");
            //开启时的消耗
            if (guildskill.OpenCostType.Length >= 1)
            {
                sp_current.gameObject.SetActive(true);
                lb_currentcost.gameObject.SetActive(true);
                //图标
                string iconname01 = string.Empty;
                if (itemconfig.dic.ContainsKey(guildskill.OpenCostType[0]))
                {
                    iconname01 = guildskill.GetOpenCostIconName[0];
                }
                GameConfig.Instance.IconSet.FindAtlasBySpriteName(iconname01, SpCostLoad);
                // The open cost is shown as its flat configured value, matching the check in
                // OpenSkillCallBack.
                lb_currentcost.text = guildskill.OpenCostValue[0].ToString(); 

            }
            else
            {
                // Without any open cost type, DisactiveObjects also hides the button, so the skill
                // cannot be opened from this panel.
                DisactiveObjects();
            }

            if (guildskill.OpenCostType.Length >= 2)
            {
                sp_next.gameObject.SetActive(true);
                lb_nextcost.gameObject.SetActive(true);
                //图标
                string iconname02 = string.Empty;
                if (itemconfig.dic.ContainsKey(guildskill.OpenCostType[1]))
                {
                    iconname02 = guildskill.GetOpenCostIconName[1];
                }
                GameConfig.Instance.IconSet.FindAtlasBySpriteName(iconname02, SpNextCostLoad);
                lb_nextcost.text = guildskill.OpenCostValue[1].ToString(); 
            }
            else
            {
                sp_next.gameObject.SetActive(false);
                lb_nextcost.gameObject.SetActive(false);
            }
        }




    }
    /// <summary>
    /// 隐藏物体
    /// </summary>
    private void DisactiveObjects()
    {
        // Clears the next-level text and hides both cost rows and the action button; used for
        // max-level skills and for skills with no open cost.
        lb_nextskill.text = string.Empty;
        lb_currentcost.gameObject.SetActive(false);
        lb_nextcost.gameObject.SetActive(false);
        sp_current.gameObject.SetActive(false);
        sp_next.gameObject.SetActive(false);
        btn_studyorlearn.gameObject.SetActive(false);
        
    }
    private void SpNextCostLoad(UIAtlas atlas, string spriteName)
    {
        // Atlas lookup callback that sets the second cost icon once its atlas is found.
        sp_next.atlas = atlas;
        sp_next.spriteName = spriteName;
    }
    private void SpCostLoad(UIAtlas atlas, string spriteName)
    {
        sp_current.atlas = atlas;
        sp_current.spriteName = spriteName;
    }

    public void HandleRefresh(UISprite itembg, GuildPersonalSkill guildskill)
    {
        // Shows the clicked item's background at full alpha and dims the rest to 0.25. The skill
        // is stored and shown only when itembg is one of sp_bgs.
        foreach (UISprite sp_bg in sp_bgs)
        {
            if (sp_bg != itembg)
            {
                sp_bg.alpha = 0.25f;
            }
            else
            {
                sp_bg.alpha = 1f;
                tempguildskill = guildskill;
                UpdateContent(guildskill);
            }
        }
    }

}
