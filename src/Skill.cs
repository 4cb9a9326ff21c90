/*
 * Builds a registry of skill logic objects, created once through Instance() and searched by
 * LogicID, plus helpers that turn the caster's layer into friend and enemy layer masks. GemAttr
 * pairs an attribute index with an ObscuredInt, a value the Anti-Cheat Toolkit keeps encoded in
 * memory.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class skillLogicManager
{
    private static skillLogicManager instance;

    private System.Collections.ArrayList m_SkillLogics;

    public skillLogicManager()
    {
        instance = null;

        m_SkillLogics = new System.Collections.ArrayList();
        Init();
    }
    public static skillLogicManager Instance()
    {
        if (instance == null)
        {
            instance = new skillLogicManager();
        }
      
        return instance;
    }

    private void Init()
    {	
        m_SkillLogics.Add(new SkillLogic());
        m_SkillLogics.Add(new SimpleSkillLogic());
        //逻辑ID15，放出一道火焰，形成一片燃烧地面，在持续时间内影响所有在其中的目标
        m_SkillLogics.Add(new SkillLogic_Sputtering());
        //逻辑ID16 在脚底下装陷阱
        m_SkillLogics.Add(new SkillLogic_Trap());
        //逻辑ID17 1.释放陷阱后多久爆炸，可造成多段伤害
        m_SkillLogics.Add(new SkillLogic_TwoDamage());
        //逻辑ID18 稻草人击中技能
        m_SkillLogics.Add(new SkillLogic_HitLogic());
        //逻辑ID19 发射一个陷阱，技能第一段伤害击中后爆炸
        m_SkillLogics.Add(new SkillLogic_BulletTrap());
        //逻辑ID20 根据技能的伤害来进行自身的回血
        m_SkillLogics.Add(new SkillLogic_Recover());
        //逻辑ID21 召唤师技能
        m_SkillLogics.Add(new SkillLogic_Summon());
    }

    /// <summary>
    /// Scans in the order Init added them: the first logic whose LogicID matches wins, and the
    /// result is null when none does.
    /// </summary>
    public SkillLogic GetLogicByID(int logicID)
    {
        foreach (SkillLogic sl in m_SkillLogics)
        {
            if (sl.LogicID == logicID)
            {
                return sl;
            }
        }
        return null;
    }

    //获取友军的掩码
    public int GetFriend_MaskLayerByPlayer(int nSelfLayer)
    {
        // Layer 8 gives layers 8 and 22, layer 9 gives 9 and 12, and any other layer gives only
        // layer 20.
        if (nSelfLayer == 8)
        {
            return (1 << 8 | 1 << 22);
        }else if(nSelfLayer == 9)
        {
            return (1 << 9 | 1 << 12);
        }
        return 1 << 20; 
    }
    //获取敌人的掩码
    public int GetEnimy_MaskLayerByPlayer(int nSelfLayer, bool bIsTrap = false)
    {
        //人
        if (!bIsTrap)
        {
            // Layers 8 and 22 share one enemy set; for layer 9 it is 1<<8 | 1<<16 | 1<<22. The
            // trap masks drop layer 16, and unknown layers fall back to layer 20.
            if (nSelfLayer == 8 || nSelfLayer == 22)
            {
                return (1 << 9 | 1 << 12 | 1 << 16);
            }else if(nSelfLayer == 9)
            {
               return (1 << 8 | 1 << 16 | 1 << 22);
            }
        }else//陷阱
        {
            if (nSelfLayer == 8 || nSelfLayer == 22)
            {
                return (1 << 9 | 1 << 12);
            }else if(nSelfLayer == 9)
            {
                return (1 << 8 | 1 << 22);
            }

        }
        return 1 << 20;
    }
}

public class GemAttr
{
    public ItemAddAttr m_Index;
    public ObscuredInt m_Attr;
}
