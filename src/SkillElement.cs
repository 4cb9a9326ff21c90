/*
 * One skill on the skill screen: either a row of the hero's skills (FillAllInfo, by skill index)
 * or a custom slot (FillPartialInfo, by custom slot index, showing the skill put there). It shows
 * the skill's icon, name and level; the checked row shows the skill's description. Clicking a row
 * picks its skill up; clicking a custom slot then puts it there.
 */
using UnityEngine;

[RequireComponent(typeof(UICheckbox))]
public class SkillElement : MonoBehaviour
{
    public UISprite icon;
    public UILabel lb_name;
    public UILabel lb_level;
    public UILabel lb_desc;
    public GameObject specialeffect;

    public PSkill pskill;

    private int m_Index;
    private bool m_bCustom;

    void Awake()
    {
        UICheckbox cb = GetComponent<UICheckbox>();
        if (cb != null && cb.eventReceiver == null)
        {
            cb.eventReceiver = gameObject;
        }
    }

    public void FillAllInfo(int index)
    {
        m_Index = index;
        m_bCustom = false;
        PSkill[] skills = Hero.MyHero.myRoleData.PlayerSkill;
        pskill = index >= 0 && index < skills.Length ? skills[index] : null;
        Show();
    }

    public void FillPartialInfo(int index)
    {
        m_Index = index;
        m_bCustom = true;
        int[] selected = Hero.MyHero.myRoleData.m_SelectedSkill;
        pskill = index >= 0 && index < selected.Length ? Hero.MyHero.myRoleData.GetSkill(selected[index]) : null;
        Show();
    }

    private void Show()
    {
        skillsconfig cfg = pskill != null ? pskill.Config : null;
        if (lb_name != null)
        {
            lb_name.text = pskill != null ? pskill.GetSkillName() : string.Empty;
        }
        if (lb_level != null)
        {
            lb_level.text = pskill != null ? Localization.Localize("Lv") + "." + pskill.m_nSkillLevel : string.Empty;
        }
        if (icon != null)
        {
            icon.enabled = cfg != null;
            if (cfg != null)
            {
                icon.spriteName = cfg.icon;
                GameConfig.Instance.IconSet.FindAtlasBySpriteName(cfg.icon, OnIconLoaded);
            }
        }
    }

    private void OnIconLoaded(UIAtlas atlas, string spriteName)
    {
        icon.atlas = atlas;
        icon.spriteName = spriteName;
    }

    public void RefreshDescriptionUI()
    {
        if (lb_desc == null)
        {
            return;
        }
        skillsconfig cfg = pskill != null ? pskill.Config : null;
        lb_desc.text = cfg != null ? Localization.Localize(cfg.description) : string.Empty;
    }

    /// <summary>The row's checkbox changed: a checked row becomes the chosen skill.</summary>
    public void OnActivate(bool active)
    {
        if (m_bCustom || !active)
        {
            return;
        }
        SkillFrameManager.Instance.selected_skllitem = m_Index;
        RefreshDescriptionUI();
    }

    void OnClick()
    {
        if (m_bCustom)
        {
            SkillFrameManager.Instance.SelectCustomSlot(m_Index);
        }
        else if (pskill != null && pskill.m_bSkillActive)
        {
            SkillFrameManager.Instance.SelectSkill(m_Index);
        }
    }
}
