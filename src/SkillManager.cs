//***********************************************************
//描述：SkillMannager的实现类文件
// 处理有关技能的相关逻辑
//***********************************************************

using UnityEngine;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;

[System.Serializable]
public class SkillManager
{
	/// <summary>
	/// 实例化
	/// </summary>
	private SkillManager()
	{
		// Subscribing here attaches OnGameEventHander once per instance. CreateInstance is the
		// only caller of this private constructor, so Game.Instance must exist before MySkill is
		// first read.
		Game.Instance.onGameEvent += new Game.OnGameEventHandler(OnGameEventHander);					
	}
	//初始化默认携带进技能槽中的技能类型
	static public int[] SlotSkill = { 1, 2, 3, 8, 9, 10, 11, 12, 13, 14, 15, 16 };
	/// <summary>
	/// Every read goes through CreateInstance, so the first read builds the singleton and its event
	/// subscription.
	/// </summary>
	public static SkillManager MySkill
	{
		get{ CreateInstance(); return mInstance; }
	}

	/// <summary>
	/// Training levels stop here: the next-value getter and both cost getters return 0 at or above
	/// 200.
	/// </summary>
	public const int m_nTrainingMaxLevel = 200;

    /// <summary>
    /// Number of slots InitHeroSkill fills. SlotSkill is indexed from 0 to SlotNum-1, so it must
    /// keep at least this many entries.
    /// </summary>
    public const int SlotNum = 12;

    public delegate void VoidDelegate();
    /// <summary>
    /// Raised by SkillTrainingLvUp once a training attempt passes its level, gold and spirit
    /// checks, in both network and offline mode.
    /// </summary>
    public VoidDelegate onTrainUpdate;
    public VoidDelegate OnSkillChanged;
    /// <summary>
    /// Raised from OnGameEventHander when a Skill_Open reply arrives.
    /// </summary>
    public VoidDelegate OnOpenSkillUI;
    /// <summary>
    /// Raised for Skill_LvUp and Skill_ResetAll replies.
    /// </summary>
    public VoidDelegate OnUpdateSkill;
    /// <summary>
    /// Raised for Skill_FocusLvUp and Focus_ResetAll replies.
    /// </summary>
    public VoidDelegate OnUpdateFocus;
	

	/// <summary>
	/// Public backing field. Setting it to null makes the next MySkill read build a new instance,
	/// which subscribes to game events again.
	/// </summary>
	public static SkillManager mInstance;

	public static void CreateInstance()
	{
		if (mInstance == null)
			mInstance = new SkillManager();
	}

	public static int SlotSkillNum
	{
		// Counts every SlotSkill entry except the last three: with 12 entries this is 9.
		get { return SlotSkill.Length - 3; }
	}

	
	public void Init()
	{
	}

	/// <summary>
	/// Must run after the hero and its role data exist. It fills the skill slots, sizes the
	/// training array and hooks training bonuses into attribute lookups.
	/// </summary>
	public void InitHeroSkill()
	{
		int skillId = 0;
		for (int i = 0; i < SlotNum; i++)
		{
			// IDs combine role and slot type with 0 in the last two digits. Role 2 with
			// SlotSkill[3] = 8 gives 2*10000 + 8*100 = 20800.
			skillId = Hero.MyHero.RoleType * 10000 + SlotSkill[i] * 100 + 0;
			// A slot whose computed ID is absent from skillsconfig keeps whatever ID it already
			// had.
			if (skillsconfig.dic.ContainsKey((ObscuredInt)skillId))
			{
                Hero.MyHero.myRoleData.PlayerSkill[i].m_nSkillID = skillId;
					
			}
		}
		
		// Allocated only when missing, one entry per training config, so levels set earlier are
		// kept. GetAttrData and the training getters index this array by training ID.
		if(null == Hero.MyHero.myRoleData.mSkillTraining)
		{		
			Hero.MyHero.myRoleData.mSkillTraining = new int[SkillTraining.dic.Count];
		}

        // Removing before adding keeps GetAttrData registered once, however often this runs.
        Hero.MyHero.AttrData.onAttrCallback -= MySkill.GetAttrData;
        Hero.MyHero.AttrData.onAttrCallback += MySkill.GetAttrData;
	}
	public void ApplyOpenSkillUI()
	{
        // Nothing is sent when the network check fails. Otherwise the reply returns as a
        // SkillOperate event, and OnGameEventHander then calls onShaLou(false).
        if (Game.Instance.NetWorkOk())
        {
            NetLogic.Instance.OpenSkillUI();
            if (GlobalTools.Instance.onShaLou != null)
            {
                GlobalTools.Instance.onShaLou.Invoke(true);
            }
        }
	}

    public string GetSkillTrainingName(int ID)
    {
        return SkillTraining.dic[ID].Name;
    }

    public string GetSkillTrainingAttrName(int ID)
    {
        return EquipPropertyDefine.Instance.getEquipPropertyName(SkillTraining.dic[ID].AttrIndex);
    }

    public string GetSkillTrainingIcon(int ID)
    {
        return SkillTraining.dic[ID].Icon;
    }

    /// <summary>
    /// ID is both the array index and the SkillTraining.dic key, so training IDs must run from 0 to
    /// the array length minus 1.
    /// </summary>
    public int GetSkillTrainingLevel(int ID)
    {
        return (int)Hero.MyHero.myRoleData.mSkillTraining[ID];
    }
    
    public int TrainningSKillNum
    {
        get { return SkillTraining.dic.Count; }
    }

    /// <summary>
    /// Bonus at the current level is A·L² + B·L + C from the training config, scaled by the hero's
    /// class coefficient and truncated. With A 2, B 5, C 10 at level 3: 18 + 15 + 10 = 43, times
    /// 1.5 gives 64.5, returned as 64.
    /// </summary>
    public int GetSkillTrainingNum(int ID)
    {
        float value = GetSkillTrainingLevel(ID);
        // Level 0 gives no bonus, so C never applies to an untrained entry.
        if (value <= 0.0f)
        {
            return 0;
        }

        float coA = SkillTraining.dic[ID].NumA;
        float coB = SkillTraining.dic[ID].NumB;
        float coC = SkillTraining.dic[ID].NumC;
        float ret = coA * value * value + coB * value + coC;
        // Role types other than these three keep the unscaled value.
        switch (Hero.MyHero.myRoleData.RoleType)
        {
            case (byte)Worrior.Worrior:
                ret *= SkillTraining.dic[ID].CoefWorrior;
                break;
            case (byte)Archer.Archer:
                ret *= SkillTraining.dic[ID].CoefArcher;
                break;
            case (byte)Mage.Mage:
                ret *= SkillTraining.dic[ID].CoefMage;
                break;
            default:
                break;
        }
        return (int)ret;
    }

    /// <summary>
    /// Same formula as GetSkillTrainingNum, evaluated at level + 1 to preview the next bonus, and 0
    /// at the cap. Level 0 is not special-cased here, so the preview from level 0 includes C.
    /// </summary>
    public int GetSkillTrainingNextNum(int ID)
    {
        int nCurrLevel = GetSkillTrainingLevel(ID);
        if (nCurrLevel >= m_nTrainingMaxLevel)
        {
            return 0;
        }

        float value = GetSkillTrainingLevel(ID) + 1;
        float coA = SkillTraining.dic[ID].NumA;
        float coB = SkillTraining.dic[ID].NumB;
        float coC = SkillTraining.dic[ID].NumC;
        float ret = coA * value * value + coB * value + coC;
        switch (Hero.MyHero.myRoleData.RoleType)
        {
            case (byte)Worrior.Worrior:
                ret *= SkillTraining.dic[ID].CoefWorrior;
                break;
            case (byte)Archer.Archer:
                ret *= SkillTraining.dic[ID].CoefArcher;
                break;
            case (byte)Mage.Mage:
                ret *= SkillTraining.dic[ID].CoefMage;
                break;
            default:
                break;
        }
        return (int)ret;
    }

    //技能训练升级灵魂需求
    public int GetSkillTrainingLvupMoney(int ID)
    {
        // Gold cost of the next level is a cubic in the current level, with coefficients 0 to 3 of
        // SceneDefine's skill-training cost entry. It is scaled by the training's CostCoefficient
        // when the ID is configured, then rounded down to a multiple of 50, and is 0 at the cap.
        int nCurrLevel = GetSkillTrainingLevel(ID);
        if (nCurrLevel >= m_nTrainingMaxLevel)
        {
            return 0;
        }
        float value = GetSkillTrainingLevel(ID);
        float CoefA = SceneDefine.instance.DefineCoefficients(GameDefineNum.GameDefine_SkillTrainning_Cost, 0);
        float CoefB = SceneDefine.instance.DefineCoefficients(GameDefineNum.GameDefine_SkillTrainning_Cost, 1);
        float CoefC = SceneDefine.instance.DefineCoefficients(GameDefineNum.GameDefine_SkillTrainning_Cost, 2);
        float CoefD = SceneDefine.instance.DefineCoefficients(GameDefineNum.GameDefine_SkillTrainning_Cost, 3);
        float num = CoefA * value * value * value + CoefB * value * value + CoefC * value + CoefD;
        SkillTraining skillTrainingData;
        if (SkillTraining.dic.TryGetValue(ID, out skillTrainingData))
        {
            num *= skillTrainingData.CostCoefficient;
        }

        // The cast binds to num before the division, so this is integer division: 1234.7 becomes
        // 1234, then 24, then 1200.
        int resultNum = (int)num / 50;
        resultNum *= 50;

        return resultNum;
    }

    //技能训练升级精力需求
    public int GetSkillTrainingLvupSpi(int ID)
    {
        // Computed exactly like the gold cost, but from the skill-training spirit coefficients,
        // with the same CostCoefficient and 50-step rounding.
        int nCurrLevel = GetSkillTrainingLevel(ID);
        if (nCurrLevel >= m_nTrainingMaxLevel)
        {
            return 0;
        }

        float value = GetSkillTrainingLevel(ID);
        float CoefA = SceneDefine.instance.DefineCoefficients(GameDefineNum.GameDefine_SkillTrainning_Spirit, 0);
        float CoefB = SceneDefine.instance.DefineCoefficients(GameDefineNum.GameDefine_SkillTrainning_Spirit, 1);
        float CoefC = SceneDefine.instance.DefineCoefficients(GameDefineNum.GameDefine_SkillTrainning_Spirit, 2);
        float CoefD = SceneDefine.instance.DefineCoefficients(GameDefineNum.GameDefine_SkillTrainning_Spirit, 3);
        float num = CoefA * value * value * value + CoefB * value * value + CoefC * value + CoefD;
        SkillTraining skillTrainingData;
        if (SkillTraining.dic.TryGetValue(ID, out skillTrainingData))
        {
            num *= skillTrainingData.CostCoefficient;
        }

        int resultNum = (int)num / 50;
        resultNum *= 50;

        return resultNum;
    }
    
    public void SkillTrainingLvUp(int ID)
    {
        // A training level may not reach the hero's level. Gold is checked before spirit, and each
        // shortfall shows a floating message and stops; a gold shortfall also calls OnGoldLack.
        if (Hero.MyHero.myRoleData.mSkillTraining[ID] < Hero.MyHero.Level)
        {
            int money = GetSkillTrainingLvupMoney(ID);
            if (Hero.MyHero.Gold < money)
			{
                UIFontEffectManager.AddFontEffect("NotEnoughMoney", null, true, 3, 0.2f, 0, 0.3f, 0, false, false);
                ExchangeManager.MyExchangeManager.OnGoldLack();
                return;
            }
            
            int spirit = GetSkillTrainingLvupSpi(ID);
			if (Hero.MyHero.Spirit < spirit)
			{
                UIFontEffectManager.AddFontEffect("NotEnoughSpirit", null, true, 3, 0.2f, 0, 0.3f, 0, false, false);
				return;
			}

            if (Game.Instance.m_GameMode == GameMode.MODE_NET)
            {
                if (GlobalTools.Instance.onShaLou != null)
                {
                    GlobalTools.Instance.onShaLou.Invoke(true);
                }
                // In network mode nothing changes locally; the server applies the level and the
                // costs, and its reply arrives later as a SkillOperate event.
                NetLogic.Instance.CostMoneyAndOther(4, ID);
            }
            else
            {
                Hero.MyHero.myRoleData.mSkillTraining[ID]++;
                Hero.MyHero.UpdateAttrData();               
                // money and spirit hold the prices computed above at the old level, so this step
                // is charged at its pre-increment cost.
                Hero.MyHero.Gold -= money;				
                Hero.MyHero.Spirit -= spirit;
            }

            // In network mode this fires right after the request is sent, before the server
            // replies.
            if (onTrainUpdate != null)
            {
                onTrainUpdate();
            }
        }
    }

    /// <summary>
    /// Uses the same level gate as SkillTrainingLvUp; gold, spirit and the 200 cap are not checked
    /// here.
    /// </summary>
    public bool IsCanTrain(int ID)
    {
        return Hero.MyHero.myRoleData.mSkillTraining[ID] < Hero.MyHero.Level ? true : false;
    }

    //训练活动数量
    public int CurrentActiveTrainningNum()
    {
        // A training counts once the current mission ID is strictly greater than its MissionID.
        // With current mission 12, MissionID 11 counts and 12 does not.
        int myMissionID = Hero.MyHero.myRoleData.getCurrMission();
        int nCurrActiveTrainningNum = 0;
        foreach (int id in SkillTraining.dic.Keys)
        {
            if (myMissionID > SkillTraining.dic[id].MissionID)
                nCurrActiveTrainningNum++;
        }

        return nCurrActiveTrainningNum;
    }

    //判断某个训练是否激活
    public bool SkillTrainingActive(int ID)
    {
        int myMissionID = Hero.MyHero.myRoleData.getCurrMission();
        // ContainsKey runs first, so an unknown ID returns false instead of throwing.
        return SkillTraining.dic.ContainsKey(ID) && (myMissionID > SkillTraining.dic[ID].MissionID) ? true : false;
    }

	
	/// <summary>
	/// Registered as the attribute callback in InitHeroSkill. It sums the current bonus of every
	/// training whose AttrIndex matches, so two matches worth 40 and 25 give 65, and it returns 0
	/// before the training array exists.
	/// </summary>
	public int GetAttrData(ItemAddAttr nIndex)
	{
		int totalAdd = 0;
        if (Hero.MyHero.myRoleData.mSkillTraining != null)
        {
            for (int i = 0; i < Hero.MyHero.myRoleData.mSkillTraining.Length; i++)
            {
                // i serves as both array index and config key, so every index below the array
                // length must exist in SkillTraining.dic.
                if (SkillTraining.dic[i].AttrIndex == (int)nIndex)
                {
                    totalAdd += GetSkillTrainingNum(i);
                }
            }
        }
        return totalAdd;

		
	}
	
	public void UseHealSkill()
	{
	}

    /// <summary>
    /// 技能操作返回
    /// </summary>
    public void SkillOperateReturn(byte type, byte returncode, ExitGames.Client.Photon.Hashtable htSkillInfo, bool isshouUI = true)
    {
        // Any non-success code drops the reply without updating skills or raising UI events.
        if (returncode != (byte)NetReturnCode.CheckSuccess) return;

        // Key 0 holds the skill count, skill i uses keys 6i+1 to 6i+6 for ID, points, level and
        // three focus levels, and key 6·count+1 holds the remaining stars. With 2 skills that is
        // keys 1–6, 7–12, then 13; keys are bytes, so the layout holds at most 42 skills.
        int SkillCount = (byte)htSkillInfo[((byte)(0))];
        // With a count of 0 no skill changes, but UpdateHeroSkill and the events below still run.
        if (SkillCount > 0)
        {
            int SkillLeftStar = (int)htSkillInfo[((byte)(6 * SkillCount + 1))];
            Hero.MyHero.myRoleData.m_nSkillLeftStar = SkillLeftStar;
            for (byte i = 0; i < SkillCount; i++)
            {
                int SkillID = (int)htSkillInfo[((byte)(i * 6 + 1))];
                int SkillPoint = (int)htSkillInfo[((byte)(i * 6 + 2))];
                int SkillLevel = (byte)htSkillInfo[((byte)(i * 6 + 3))];
                int SkillFocus1 = (byte)htSkillInfo[((byte)(i * 6 + 4))];
                int SkillFocus2 = (byte)htSkillInfo[((byte)(i * 6 + 5))];
                int SkillFocus3 = (byte)htSkillInfo[((byte)(i * 6 + 6))];
                // Skills the hero does not have are skipped.
                PSkill ps = Hero.MyHero.myRoleData.GetSkill(SkillID);
                if (ps != null)
                {
                    ps.m_nSkillPoint  = SkillPoint;
                    // Each tip needs the old value, so its comparison runs before the matching
                    // assignment. It shows only for the matching operation type and only when the
                    // value rose.
                    if (type == (byte)SkillOperateType.Skill_LvUp && SkillLevel > ps.m_nSkillLevel)
                    {
                        string[] param1 = new string[2] { ps.GetSkillName(), SkillLevel.ToString() };
                        object[] param = new object[3] { "SkillLvUpTip" , param1, true };
                        Game.Instance.AddNewEvent(GameETypes.UI_ONFONTEFFECT, param);                    
                    }
                    ps.m_nSkillLevel  = SkillLevel;
                    if (type == (byte)SkillOperateType.Skill_FocusLvUp && SkillFocus1 > ps.FocusLevel[0].Num)
                    {
                        string[] param1 = new string[2] { ps.FocusName(0), SkillFocus1.ToString() };
                        object[] param = new object[3] { "FocusLvUpTip" , param1, true };
                        Game.Instance.AddNewEvent(GameETypes.UI_ONFONTEFFECT, param);  
                    }
                    ps.FocusLevel[0].Num  = SkillFocus1;
                    if (type == (byte)SkillOperateType.Skill_FocusLvUp && SkillFocus2 > ps.FocusLevel[1].Num)
                    {
                        string[] param1 = new string[2] { ps.FocusName(1), SkillFocus2.ToString() };
                        object[] param = new object[3] { "FocusLvUpTip" , param1, true };
                       Game.Instance.AddNewEvent(GameETypes.UI_ONFONTEFFECT, param);  
                    }
                    ps.FocusLevel[1].Num  = SkillFocus2;
                    if (type == (byte)SkillOperateType.Skill_FocusLvUp && SkillFocus3 > ps.FocusLevel[2].Num)
                    {
                        string[] param1 = new string[2] { ps.FocusName(2), SkillFocus3.ToString() };
                        object[] param = new object[3] { "FocusLvUpTip" , param1, true };
                        Game.Instance.AddNewEvent(GameETypes.UI_ONFONTEFFECT, param);  
                    }
                    ps.FocusLevel[2].Num  = SkillFocus3;
                    // Writes the updated skill back to the role data.
                    Hero.MyHero.myRoleData.SetSkill(ps);                
                }
            }
        }
        Hero.MyHero.UpdateHeroSkill();
		if (type == (byte)SkillOperateType.Focus_ResetAll || type == (byte)SkillOperateType.Skill_ResetAll)
		{
			object[] param = new object[3] { "ResetSucceed" , null, true };
			Game.Instance.AddNewEvent(GameETypes.UI_ONFONTEFFECT, param);
		}
        // Passing false applies the data without queuing SkillOperate_Return, so OnOpenSkillUI,
        // OnUpdateSkill and OnUpdateFocus do not fire.
        if (isshouUI)
        {
            object[] param = new object[1] { type };
            Game.Instance.AddNewEvent(GameETypes.SkillOperate_Return, param);
        }        
    }

	public void ExchangeSkillBook(InvGameItem item)
	{
		// Only skill-book items whose LearnSkillID is not -1 are used: they go through the chest
		// flow as a skill-book roll and call onShaLou(true). Other item types are ignored.
		if(item.baseItem.type == ItemConfig.ItemType_SkillBook)
		{
			if(item.baseItem.LearnSkillID == -1)
				return;

			ChestManager.MyChestManager.UseChest(item);
			TreasureFrame.type = ChestType.Type_SkillBook;
			ChestManager.MyChestManager.ChestBeginRoll(ChestType.Type_SkillBook);
			if (GlobalTools.Instance.onShaLou != null)
			{
				GlobalTools.Instance.onShaLou.Invoke(true);
			}
			return;
		}
	}

    //收到的后端信息转发
    void OnGameEventHander(GameEventArgs args)
    {
        // A raw SkillOperate event (operation type, return code, reply table) is applied by
        // SkillOperateReturn, which queues SkillOperate_Return. That second event routes to the UI
        // delegate for its operation type, and both branches call onShaLou(false).
        switch (args.Type)
        {
            case GameETypes.SkillOperate_Return:
                // Operation types not listed raise no delegate but still reach onShaLou(false).
                switch ((byte)args.args[0])
                {
                    case (byte)SkillOperateType.Skill_Open:
                        if (MySkill.OnOpenSkillUI != null)
                        {
                            MySkill.OnOpenSkillUI();
                        }
                        break;
                    case (byte)SkillOperateType.Skill_LvUp:
                    case (byte)SkillOperateType.Skill_ResetAll:
                        if (MySkill.OnUpdateSkill != null)
                        {
                            MySkill.OnUpdateSkill();
                        }
                        break;
                    case (byte)SkillOperateType.Skill_FocusLvUp:
                    case (byte)SkillOperateType.Focus_ResetAll:
                        if (MySkill.OnUpdateFocus != null)
                        {
                            MySkill.OnUpdateFocus();
                        }
                        break;
                }
                if (GlobalTools.Instance.onShaLou != null)
                {
                    GlobalTools.Instance.onShaLou.Invoke(false);
                }
                break;
            case GameETypes.SkillOperate:
                // isshouUI is left at true, so every successful reply leads to a
                // SkillOperate_Return event.
                SkillOperateReturn((byte)args.args[0], (byte)args.args[1], (ExitGames.Client.Photon.Hashtable)args.args[2]);
                if (GlobalTools.Instance.onShaLou != null)
                {
                    GlobalTools.Instance.onShaLou.Invoke(false);
                }
                break;
            default:
                break;
        }
    }

}
