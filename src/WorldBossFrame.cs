/*
 * The world boss's room screen: the hero's rank, damage, reward and the boss's killer in the
 * fight, the buff bought and the next one's bonus and prices, with buttons that buy it by spirit
 * or by gems, the damage ranking (its rows are the rank part, UIWorldBossRank) and the way back to
 * the city. Showing it asks for the hero's fight info; the manager's callbacks redraw it.
 */
using UnityEngine;

public class WorldBossFrame : IFrame
{
    public UILabel lb_MyRank;
    public UILabel lb_Damage;
    public UILabel lb_Award;
    public UILabel lb_Killer;
    public UILabel lb_Buff;
    public UILabel lb_NextBuff;
    public UILabel lb_Cost;
    public UILabel lb_CostGem;
    public UIEventListener btn_Buff;
    public UIEventListener btn_BuffGem;
    public UIEventListener btn_Rank;
    public UIEventListener btn_Leave;
    public UIWorldBossRank rank;

    public override void OnLoad()
    {
        base.OnLoad();
        btn_Buff.onClick += delegate(GameObject go) { WorldBossManager.MyWorldBossManager.ApplyGetBuff(false); };
        btn_BuffGem.onClick += delegate(GameObject go) { WorldBossManager.MyWorldBossManager.ApplyGetBuff(true); };
        btn_Rank.onClick += delegate(GameObject go) { ListManager.MyListManager.ApplyOpenUI(ListType.List_WorldBoss); };
        btn_Leave.onClick += delegate(GameObject go) { Game.Instance.AddNewEvent(GameETypes.Copy_Leave, null); };
        WorldBossManager.MyWorldBossManager.onGetMyInfo += ShowInfo;
        WorldBossManager.MyWorldBossManager.onGetBuff += ShowInfo;
    }

    void OnDestroy()
    {
        WorldBossManager.MyWorldBossManager.onGetMyInfo -= ShowInfo;
        WorldBossManager.MyWorldBossManager.onGetBuff -= ShowInfo;
    }

    protected override void OnActive(bool active)
    {
        base.OnActive(active);
        if (active)
        {
            ShowInfo();
            WorldBossManager.MyWorldBossManager.ApplyMyWorldBossInfo();
        }
    }

    /// <summary>A bonus or price past the last buff shows as "--".</summary>
    static string Value(int value, string unit)
    {
        return value == -1 ? "--" : value + unit;
    }

    void ShowInfo()
    {
        WorldBossManager wbm = WorldBossManager.MyWorldBossManager;
        lb_MyRank.text = wbm.m_nMyRank.ToString();
        lb_Damage.text = wbm.m_nMyDamage.ToString();
        lb_Award.text = wbm.m_nMyAward.ToString();
        lb_Killer.text = wbm.m_KillPlayer == null ? string.Empty : wbm.m_KillPlayer;
        lb_Buff.text = wbm.m_CurrentUpPercent + "%";
        lb_NextBuff.text = Value(wbm.m_NextUpPercent, "%");
        lb_Cost.text = Value(wbm.m_BuffCostNormal, string.Empty);
        lb_CostGem.text = Value(wbm.m_BuffCostGem, string.Empty);
    }
}
