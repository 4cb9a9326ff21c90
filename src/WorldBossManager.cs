/*
 * Holds the client's world boss state: ranking rows, own rank, damage, buff count and the reward
 * flag, plus UI hooks. Buff costs and percentages come from WorldCopyBuff keyed by buff level
 * 1..n, where m_nMyBuff is the number of buffs already bought. Damage rewards come from
 * WorldCopyAttackReward. The Apply methods only check local conditions and the network before
 * sending a NetLogic request; the public state fields are not written here.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// One row of the boss damage ranking.
/// </summary>
public class WorldBossPlayer
{
    public string m_Name;
    public int m_nRoleType;
    public int m_nDamage;
    public int m_nRank;
}
/// <summary>
/// One row of the guild guard points ranking.
/// </summary>
public class GuildGuardBossPoints
{
    public string m_Name;
    public int m_nPoint;
    public int m_nRank;
}

public class WorldBossManager
{

    public delegate void voidDelgate();
    private static WorldBossManager mInstance;

    public voidDelgate onOpenUI;                //开启界面
    public voidDelgate onRefreshOutUI;          //刷新界面外数据
    public voidDelgate onRefreshPlayerInfo;     //刷新界面玩家信息
    public voidDelgate onGetBuff;               //鼓舞
    public voidDelgate onGetMyInfo;

    public List<WorldBossPlayer> m_PlayerInfo = new List<WorldBossPlayer>();
    public List<GuildGuardBossPoints> m_PointInfo = new List<GuildGuardBossPoints>();

    public int m_nMyLastRank = 0;       //上次排名
    public int m_nMyRank = 0;            //本场排名
    public int m_nMyBuff = 0;                           //当前鼓舞次数
    public int m_nMyDamage = 0;                         //当前伤害
    public bool m_bIsCanGetReward = false;                  //是否可以领取
    public string m_KillPlayer = null;
    public bool m_bShowOtherPlayer = true;

    public WorldBossManager()
    {


    }

    public static WorldBossManager MyWorldBossManager
    {
        get
        {
            CreateInstance();
            return mInstance;
        }
    }

    public static void CreateInstance()
    {
        if (mInstance == null)
        {
            mInstance = new WorldBossManager();
        }
    }



    /// <summary>
    /// 当前的奖励
    /// </summary>
    public int m_nMyAward
    {
        get
        {
            int _nAward = 0;
            foreach (int key in WorldCopyAttackReward.dic.Keys)
            {
                // Tiers stack: every tier with AttackAmount strictly below the damage adds its
                // reward. With tiers 1000→10 and 5000→20, damage 6000 gives 30 and exactly 5000
                // gives 10.
                if (m_nMyDamage > WorldCopyAttackReward.dic[key].AttackAmount)
                {
                    _nAward += WorldCopyAttackReward.dic[key].Reward;
                }
            }
            return _nAward;

        }
    }


    /// <summary>
    /// 申请打开界面
    /// </summary>
    public void ApplyOpenUI()
    {
        if (Game.Instance.NetWorkOk() == true)
        {
            // Requests the last rank and invokes onShaLou(true) if it is assigned.
            NetLogic.Instance.GetLastBossRank();

            if (GlobalTools.Instance.onShaLou != null)
            {
                GlobalTools.Instance.onShaLou(true);
            }
        }
    }

    /// <summary>
    /// 申请鼓舞
    /// </summary>
    public void ApplyGetBuff(bool bIsUseGem)
    {
        // The shortage checks come first but are skipped when the cost is -1, so a maxed buff
        // falls through to the AddBuffMax message.
        if (bIsUseGem == false && m_BuffCostNormal != -1 && Hero.MyHero.Spirit < m_BuffCostNormal)
        {
            UIFontEffectManager.AddFontEffect("NotEnoughEnergy", null);
            return;
        }

        if (bIsUseGem == true && m_BuffCostGem != -1 && Hero.MyHero.Gem < m_BuffCostGem)
        {
            UIFontEffectManager.AddFontEffect("NotEnoughGem", null);
            return;
        }

        if (bIsUseGem == false && m_BuffCostNormal == -1)
        {
            UIFontEffectManager.AddFontEffect("AddBuffMax", null);
            return;
        }

        if (bIsUseGem == true && m_BuffCostGem == -1)
        {
            UIFontEffectManager.AddFontEffect("AddBuffMax", null);
            return;
        }

        if (Game.Instance.NetWorkOk() == true)
        {
            // The currency flag is 1 for gems and 0 for the normal cost.
            NetLogic.Instance.CostMoneyAndOther((byte)ConstDefineCostType._WorldBoss, bIsUseGem == true ? 1 : 0, -1, null, -1);
        }
    }

    /// <summary>
    /// 当前加成
    /// </summary>
    public int m_CurrentUpPercent
    {
        get
        {
            if (m_nMyBuff == 0)
            {
                return 0;
            }

            // Row m_nMyBuff must exist once at least one buff has been bought.
            return WorldCopyBuff.dic[m_nMyBuff].UpPercent;
        }
    }

    /// <summary>
    /// 下一个鼓舞的加成
    /// </summary>
    public int m_NextUpPercent
    {
        get
        {
            // Returns -1 once the buff count reaches the row count, which assumes keys 1..Count
            // are contiguous.
            if (m_nMyBuff >= WorldCopyBuff.dic.Count)
            {
                return -1;
            }

            return WorldCopyBuff.dic[m_nMyBuff+1].UpPercent;
        }
    }

    /// <summary>
    /// 下一次鼓舞的花费
    /// </summary>
    public int m_BuffCostNormal
    {
        get
        {
            if (WorldCopyBuff.dic.ContainsKey(m_nMyBuff + 1) == false)
            {
                // -1 means there is no next level; ApplyGetBuff reads this as the max signal.
                return -1;
            }
            return WorldCopyBuff.dic[m_nMyBuff+1].Cost;
        }
    }

    public int m_BuffCostGem
    {
        get
        {
            if (WorldCopyBuff.dic.ContainsKey(m_nMyBuff + 1) == false)
            {
                return -1;
            }
            return WorldCopyBuff.dic[m_nMyBuff+1].CostGem;
        }
    }

    /// <summary>
    /// 申请进入BOSS房间
    /// </summary>
    public void ApplyEnterBossRoom()
    {
        if (Game.Instance.NetWorkOk() == true)
        {
            // Clears the back-navigation history before entering the room.
            CommonUIManager.Instance.GoBackFrame.Clear();
            Game.Instance.EnterBossRoom(m_bShowOtherPlayer);
        }

    }

    public void ApplyEnterGuildGuardRoom()
    {
        if (Game.Instance.NetWorkOk() == true)
        {
            Game.Instance.EnterGuildGuard();
        }
    }

    /// <summary>
    /// 申请领取奖励
    /// </summary>
    public void ApplyGetMyWorldBossAward()
    {
        // No request is sent unless the reward flag is set.
        if (m_bIsCanGetReward == false)
        {
            return;
        }

        if (Game.Instance.NetWorkOk() == true)
        {
            NetLogic.Instance.GetBossRankWard();
        }
    }

    public void ApplyMyWorldBossInfo()
    {
        if (Game.Instance.NetWorkOk() == true)
        {
            NetLogic.Instance.GetWorldCopyInfo();                       //查询世界BOSS信息
        }
    }
}
