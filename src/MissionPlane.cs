/*
 * The mission-gated buttons (UIMissionBtn): each registers while it exists, and UpdateMisstionBtn
 * keeps a button active only once the hero's current mission has reached the button's mission.
 */
using System.Collections.Generic;

public class MissionPlane
{
    private static MissionPlane mInstance;

    public static MissionPlane Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new MissionPlane();
            }
            return mInstance;
        }
    }

    private readonly List<UIMissionBtn> m_Btns = new List<UIMissionBtn>();

    public void AddMissionBtn(UIMissionBtn btn)
    {
        if (!m_Btns.Contains(btn))
        {
            m_Btns.Add(btn);
        }
    }

    public void RmMissionBtn(UIMissionBtn btn)
    {
        m_Btns.Remove(btn);
    }

    public void UpdateMisstionBtn()
    {
        int current = Hero.MyHero.myRoleData.currMission;
        foreach (UIMissionBtn btn in m_Btns)
        {
            if (btn == null)
            {
                continue;
            }
            bool show = current >= btn.m_nMission;
            if (btn.gameObject.activeSelf != show)
            {
                btn.gameObject.SetActive(show);
            }
        }
    }
}
