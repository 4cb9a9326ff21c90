/*
 * The sidekick picker before a mine fight: a row per sidekick that SidekickManager was sent, with
 * its name and level. A click on a row chooses that sidekick (a second click, none); Enter goes on
 * with the choice through SidekickManager.ClickEnter, which runs the fight's request.
 */
using UnityEngine;

public class SidekickFrame : IFrame
{
    public UIHeroListSlot[] slots;
    public UILabel lb_Choosed;
    public UIEventListener btn_Enter;
    public UIEventListener btn_Close;

    /// <summary>The chosen sidekick's role id, -1 for none.</summary>
    long m_nChoosed = -1;

    public override void OnLoad()
    {
        base.OnLoad();
        for (int i = 0; i < slots.Length; i++)
        {
            UIEventListener.Get(slots[i].gameObject).onClick += OnChoose;
        }
        btn_Enter.onClick += delegate(GameObject go) { SidekickManager.MyManager.ClickEnter(m_nChoosed); };
        CloseBy(btn_Close);
    }

    protected override void OnActive(bool active)
    {
        base.OnActive(active);
        if (active)
        {
            m_nChoosed = -1;
            lb_Choosed.text = string.Empty;
            for (int i = 0; i < slots.Length; i++)
            {
                bool show = i < SidekickManager.MyManager.m_Sidekicks.Count;
                slots[i].gameObject.SetActive(show);
                if (show)
                {
                    slots[i].lb_cols[0].text = SidekickManager.MyManager.m_Sidekicks[i].RoleName;
                    slots[i].lb_cols[1].text = SidekickManager.MyManager.m_Sidekicks[i].Level.ToString();
                }
            }
        }
    }

    void OnChoose(GameObject go)
    {
        RoleDataRaw sidekick = SidekickManager.MyManager.m_Sidekicks[System.Array.IndexOf(slots, go.GetComponent<UIHeroListSlot>())];
        if (m_nChoosed == sidekick.RoleID)
        {
            m_nChoosed = -1;
            lb_Choosed.text = string.Empty;
        }
        else
        {
            m_nChoosed = sidekick.RoleID;
            lb_Choosed.text = sidekick.RoleName;
        }
    }
}
