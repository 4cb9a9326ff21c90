/*
 * A training of the skill screen (SkillTraining by id): its name, level, the bonus it gives now
 * and at the next level, and the gold and spirit the next level costs. Its Train button trains it
 * (SkillManager.SkillTrainingLvUp). It redraws when the hero's values change.
 */
using UnityEngine;

public class UISkillTrainingElement : MonoBehaviour
{
    public int id;
    public UILabel lb_Name;
    public UILabel lb_Level;
    public UILabel lb_Num;
    public UILabel lb_Gold;
    public UILabel lb_Spirit;

    void Start()
    {
        Hero.onAttrDataChanged += OnAttrDataChanged;
        Refresh();
    }

    /// <summary>The Train button.</summary>
    void OnTrain()
    {
        SkillManager.MySkill.SkillTrainingLvUp(id);
    }

    void OnDestroy()
    {
        Hero.onAttrDataChanged -= OnAttrDataChanged;
    }

    void OnAttrDataChanged(Hero.E_ATTR_DATA type)
    {
        Refresh();
    }

    void Refresh()
    {
        SkillManager sm = SkillManager.MySkill;
        if (Hero.MyHero.myRoleData.mSkillTraining == null || id >= Hero.MyHero.myRoleData.mSkillTraining.Length)
        {
            return;
        }
        lb_Name.text = Localization.Localize(sm.GetSkillTrainingName(id));
        lb_Level.text = Localization.Localize("Lv") + "." + sm.GetSkillTrainingLevel(id);
        lb_Num.text = Localization.Localize(sm.GetSkillTrainingAttrName(id)) + " +" + sm.GetSkillTrainingNum(id) + " > +" + sm.GetSkillTrainingNextNum(id);
        lb_Gold.text = sm.GetSkillTrainingLvupMoney(id).ToString();
        lb_Spirit.text = sm.GetSkillTrainingLvupSpi(id).ToString();
    }
}
