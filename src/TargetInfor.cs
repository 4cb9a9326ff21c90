/*
 * The main screen's panel of the hero's current target: it shows the target's name (a monster's
 * localized) and health while the hero has a target with a Health, and hides otherwise (its parts
 * sit under go_Root, by its view). MainFrame calls Init when it starts.
 */
using UnityEngine;

public class TargetInfor : MonoBehaviour
{
    public GameObject go_Root;
    public UILabel lb_Name;
    public UILabel lb_Blood;
    public UISlider sd_Blood;

    private GameObject m_Target;

    public void Init()
    {
        m_Target = null;
        if (go_Root != null)
        {
            go_Root.SetActive(false);
        }
    }

    void Update()
    {
        GameObject target = null;
        if (Hero.MyHero.m_Controller != null)
        {
            target = Hero.MyHero.m_Controller.Target;
        }
        Health health = target != null ? target.GetComponent<Health>() : null;
        if (health == null || health.health <= 0)
        {
            // The shown panel hides: a destroyed target compares equal to null, as the engine's objects do.
            if (go_Root.activeSelf)
            {
                Init();
            }
            return;
        }
        if (m_Target != target)
        {
            m_Target = target;
            MonsterAI ai = target.GetComponent<MonsterAI>();
            lb_Name.text = ai != null ? Localization.instance.Get(ai.m_szName) : target.name;
            go_Root.SetActive(true);
        }
        lb_Blood.text = health.health + "/" + health.maxHealth;
        sd_Blood.sliderValue = health.maxHealth > 0 ? (float)health.health / health.maxHealth : 0f;
    }
}
