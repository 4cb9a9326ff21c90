/*
 * Lets the player view skills and assign them to custom slots, saving the choice when the frame
 * deactivates. Activation rebuilds the element list from the first SkillManager.SlotSkillNum
 * children of pannel, selects the first element, fills the custom slots and flags the tutorial
 * hints for the next LateUpdate. SkillFrameManager holds the shared selection indices. Its events
 * drive the highlight effects and the assignment of a skill to a custom slot. Those events, plus
 * the skill update event, are subscribed in OnLoad and unsubscribed in OnDestroy. Deactivation
 * saves skills to the server when the network is up and always updates the hero's skills locally.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class SkillBaseFrame : IFrame
{
    int SkillElementNumbers = 8;
    public GameObject pannel;

    /// <summary>
    /// Rebuilt on every activation, so an index into it matches the child order under pannel.
    /// </summary>
    private List<SkillElement> elements = new List<SkillElement>();//skillelement

    public UISprite sp_star;
    public UILabel lb_starnum;
    /// <summary>
    /// Must hold at least as many entries as m_SelectedSkill has, because the fill loops index it
    /// by that length.
    /// </summary>
    public SkillElement[] custom_skill;

    private bool reSet = false;
    /// <summary>
    /// Set on activation and cleared in LateUpdate, so hint registration runs once per opening, one
    /// frame after the elements exist.
    /// </summary>
    private bool mbRefreshHint;
    #region public function
    public override void OnLoad()
    {
        // -1 means nothing is selected; UpdateSkill checks for it before using the index.
        SkillFrameManager.Instance.selected_skllitem = -1;
        SkillFrameManager.Instance.selected_customskillitem = -1;
        SkillManager.MySkill.OnUpdateSkill += UpdateSkill;
        SkillFrameManager.Instance.OnActivedSpecialEffect += ActivedSpecialEffect;
        SkillFrameManager.Instance.OnCustomSkill += CustomSkill;
    }

    public void ForceUpdate()
    {
        // Sets the ForceUpdate flag on the attack slot, the slide slot and every skill slot under
        // this frame. Each must exist as a child, because GetComponentInChildren results are used
        // without a null check.
        UIAttackSlot slot = GetComponentInChildren<UIAttackSlot>();
        slot.ForceUpdate = true;
        UISlideSkillSlot slidslot = GetComponentInChildren<UISlideSkillSlot>();
        slidslot.ForceUpdate = true;
        UISkillSlot[] slots = GetComponentsInChildren<UISkillSlot>();
        foreach (var i in slots)
        {
            i.ForceUpdate = true;
        }
    }

    #endregion

    #region Internal function
    protected override void OnActive(bool active)
    {
        if (active)
        {
            reSet = true;
            InitSkillElements(SkillManager.SlotSkillNum);
            mbRefreshHint = true;
        }
        else
        {
            if (Game.Instance.NetWorkOk())
            {
                // The save to the server is skipped offline, but the local hero skill update below
                // always runs.
                NetLogic.Instance.NetWork_SaveSkill();
            }
            Hero.MyHero.UpdateHeroSkill();
        }
    }

    private void UpdateSkill()
    {
        if (elements.Count != 0)
        {
            for (int i = 0; i < elements.Count; i++)
            {
                elements[i].FillAllInfo(i);
            }
        }
        if (custom_skill.Length > 0)
        {
            for (int i = 0; i < custom_skill.Length; i++)
            {
                custom_skill[i].FillPartialInfo(i);
            }
        }
        // After a refill, the description is redrawn only when a valid element is selected.
        int index = SkillFrameManager.Instance.selected_skllitem;
        if (index != -1 && index < elements.Count)
        {
            elements[index].RefreshDescriptionUI();
        }
    }
    protected override void Start()
    {
        base.Start();
    }

    /// <summary>
    /// Requires pannel to have at least num children, each with a SkillElement, and num to be at
    /// least 1 because elements[0] is read.
    /// </summary>
    private void InitSkillElements(int num)
    {
        elements.Clear();
        for (int i = 0; i < num; i++)
        {
            Transform tran = pannel.transform.GetChild(i);
            SkillElement element = tran.GetComponent<SkillElement>();
            element.FillAllInfo(i);
            elements.Add(element);
        }
        SkillElement ele = elements[0];
        if ((ele) != null)
        {
            // Checking the first element's checkbox and activating it makes that element selected
            // by default on every opening.
            ele.gameObject.GetComponent<UICheckbox>().isChecked = true;
            ele.OnActivate(true);
        }
        int leng = Hero.MyHero.myRoleData.m_SelectedSkill.Length;
        for (int i = 0; i < leng; i++)
        {
            custom_skill[i].FillPartialInfo(i);
        }
    }

    #region refreshHint
    void LateUpdate()
    {
        if (mbRefreshHint)
        {
            mbRefreshHint = false;
            // Hints are registered only when at least four skill elements exist; otherwise none
            // are set.
            if (elements.Count < 4)
                return;
            for (int i = 0; i < 4; i++)
            {
                RefreshHint(i, elements[i].gameObject);
            }
        }
    }

    private void RefreshHint(int index, GameObject ob)
    {
        UIEventListener listener = ob.GetComponent<UIEventListener>();
        string key = string.Empty;
        switch (index)
        {
            case 0:
                key = "FirstSkill";
                break;
            case 1:
                key = "SecondSkill";
                break;
            case 2:
                key = "ThirdSkill";
                break;
            case 3:
                key = "FourthSkill";
                break;
        }
        if (key.Length > 0)
        {
            // Removing the key first keeps reopening the frame from registering the same hint
            // twice.
            UIHintManager.RemoveHintBtn(key);
            UIHintManager.AddHintBtn(key, listener);
        }
    }

    #endregion

    private void ActivedSpecialEffect(bool isactive)
    {
        if (isactive)
        {
            for (int i = 0; i < elements.Count; i++)
            {
                // Elements whose skill is inactive are skipped in both branches, so their effect
                // objects are left as they are.
                if (elements[i].pskill.m_bSkillActive)
                {
                    elements[i].specialeffect.SetActive(true);
                }
            }
            for (int i = 0; i < custom_skill.Length; i++)
            {
                // Only the selected custom slot is highlighted; every other custom slot is turned
                // off explicitly.
                if (SkillFrameManager.Instance.selected_customskillitem == i)
                {
                    custom_skill[i].specialeffect.SetActive(true);
                }
                else
                {
                    custom_skill[i].specialeffect.SetActive(false);
                }
            }
        }
        else
        {
            for (int i = 0; i < elements.Count; i++)
            {
                if (elements[i].pskill.m_bSkillActive)
                {
                    elements[i].specialeffect.SetActive(false);
                }
            }
            for (int i = 0; i < custom_skill.Length; i++)
            {
                custom_skill[i].specialeffect.SetActive(false);
            }
        }
    }

    private void CustomSkill()
    {
        // The selected skill index must be below elements.Count. When it is, that element's skill
        // goes into the selected custom slot, the custom slots are redrawn, and the selection flag
        // and highlights are cleared.
        if (elements.Count > SkillFrameManager.Instance.selected_skllitem)
        {
            SkillElement ele = elements[SkillFrameManager.Instance.selected_skllitem];
            Hero.MyHero.SetSlotSkill(SkillFrameManager.Instance.selected_customskillitem, ele.pskill);
            int leng = Hero.MyHero.myRoleData.m_SelectedSkill.Length;
            for (int i = 0; i < leng; i++)
            {
                custom_skill[i].FillPartialInfo(i);
            }
            SkillFrameManager.Instance.isselected = false;
            ActivedSpecialEffect(false);
        }
    }
    #endregion


    void OnDestroy()
    {
        // Removing the handlers stops the manager events from calling into this frame after it is
        // destroyed.
        SkillManager.MySkill.OnUpdateSkill -= UpdateSkill;
        SkillFrameManager.Instance.OnActivedSpecialEffect -= ActivedSpecialEffect;
        SkillFrameManager.Instance.OnCustomSkill -= CustomSkill;
    }
}
