/*
 * Collects shared enums: login results, adjust directions, reward status and source, tracked
 * activity goals, attack elements, assistant actions and the screens the assistant can open. Most
 * rely on implicit numbering, so each member's value is its position, and adding a member anywhere
 * but the end renumbers all the members after it. Several end with a max member whose value equals
 * the count of members before it.
 */
using UnityEngine;

#region New Define

/// <summary>
/// Byte-backed and starting at 1, so a zero byte matches no result; 1 is success and 2 to 7 name
/// the ways a login can fail.
/// </summary>
public enum AuthResult : byte
{
    LC_SUCCESS = 1,
    LC_PASSWORD_ERROR = 2,
    LC_NO_ACCOUNT = 3,
    LC_RE_LOGIN = 4,
    LC_ACCOUNT_LOCK = 5,
    LC_ACCOUNT_FROZEN = 6,
    LC_DB_ERROR = 7
}
#endregion

#region Art/Prefabs
/// <summary>
/// Dir_None comes last with the value 2, so 0 means forward, not none.
/// </summary>
public enum AdjustDir
{
    Dir_Forward,
    Dir_Backward,
    Dir_None,
};
/// <summary>
/// The default value 0 is Active_Null, so an unset status reads as not obtainable.
/// </summary>
public enum ActiveStatus
{
    Active_Null,        //不可获得
    Active_CanGet,      //可获得
    Active_Complete,    //已领取
};
/// <summary>
/// Source_Null is 0, and the real sources run from 1 to 7.
/// </summary>
public enum ActiveSource
{
    Source_Null,
    Source_Monster,       //怪物掉落
    Source_Npc,           //NPC
    Source_Item,          //道具
    Source_Copy,          //副本
    Source_Hint,          //提示
    Source_NewPlayer,     //新手引导
    Source_LevelUp,       //玩家升级
}
/// <summary>
/// Active_Max is 15, the number of goals listed before it.
/// </summary>
public enum Active
{
    Active_Char_Level,
    Active_EQOrangeSoulStone_Level,
    Active_EQOrangeSoulStone5_Num,
    Active_EQOrangeSealAttr_Num,
    Active_Peerage_Level,
    Active_EQSocketGem_Level,
    Active_EQSocketGem5_Num,
    Active_SkillTrainning_Level,
    Active_CopyRankS_Num,
    Active_SoulUpdate_Level,
    Active_KillBoss_Num,
    Active_LoginTime_Num,
    Active_JoinArena_Num,
    Active_WinArena_Num,
    Active_Pay_Num,
    Active_Max,
}
#endregion

#region Scripts_Action

/// <summary>
/// Numbered 0 to 4 in order, unlike AttackType, where the same elements are bit flags; for example
/// cold is 1 here and 2 there.
/// </summary>
public enum ATTACK_TYPE
{
    ATTACK_TYPE_PHYSICS,
    ATTACK_TYPE_COLD,
    ATTACK_TYPE_FIRE,
    ATTACK_TYPE_LIGHT,
    ATTACK_TYPE_POSION,
};
#endregion

#region UI_ASSIST
/// <summary>
/// AssistActionNone is 0, AssistAction_WorldBoss is 29 and AssistMAX is 30, one past the last
/// action.
/// </summary>
public enum AssistActionType
{
    AssistActionNone = 0,
    AssistAction_Login,
    AssistAction_Alchemy,
    AssistAction_Peerage,
    AssistAction_Trainning,
    AssistAction_UpdateSoul,
    AssistAction_CatchSoul,
    AssistAction_ActiveSoulCircle,
    AssistAction_RefreshSeal,
    AssistAction_Combine,
    AssistAction_ArenaChallenge,
    AssistAction_choujiang,
    AssistAction_qiangkuang,
    AssistAction_shilian,
    AssistAction_duoren,
    AssistAction_BuyGem,
    AssistAction_OpenChest,
    AssistAction_CombineChest,
    AssistAction_RobChestPiece,
    AssistAction_RefreshEquip,
    AssistAction_SkillsUp,
    AssistAction_DemonSquare,
    AssistAction_PetLove,
    AssistAction_BuyGamePoint,
    AssistAction_HeroCopy,
    AssistAction_ShilianManual3wave,
    AssistAction_LeveUp,
    AssistAction_BuyItem,
    AssistAction_ExperienceCopy,
    AssistAction_WorldBoss,
    AssistMAX
};
/// <summary>
/// Values follow list order, so AssistUI_None is 0, AssistUI_Arena is 8 and AssistUI_LimitCopy is
/// 40; unlike the action enum, this one has no closing max member.
/// </summary>
public enum AssistUIType
{
    /// <summary>
    /// 无目标UI
    /// </summary>
    AssistUI_None = 0,
    /// <summary>
    /// 炼金目标UI
    /// </summary>
    AssistUI_Alchemy,
    /// <summary>
    /// 爵位目标UI
    /// </summary>
    AssistUI_Peerage,
    /// <summary>
    /// 洗炼目标UI
    /// </summary>
    AssistUI_Trainning,
    /// <summary>
    /// 武魂升级UI
    /// </summary>
    AssistUI_SoulUpdate,
    /// <summary>
    /// 捕魂UI
    /// </summary>
    AssistUI_CatchSoul,
    /// <summary>
    /// 刷新魔印UI
    /// </summary>
    AssistUI_Refresh,
    /// <summary>
    /// 符石合成UI
    /// </summary>
    AssistUI_SocketGemCombine,
    /// <summary>
    /// 竞技场UI
    /// </summary>
    AssistUI_Arena,
    /// <summary>
    /// 占卜UI
    /// </summary>
    AssistUI_Gamble,
    /// <summary>
    /// 矿洞UI
    /// </summary>
    AssistUI_Mine,
    /// <summary>
    /// 斗魂场UI
    /// </summary>
    AssistUI_Challenge,
    /// <summary>
    /// 副本UI
    /// </summary>
    AssistUI_MultiCopy,
    /// <summary>
    /// 支付UI
    /// </summary>
    AssistUI_Payment,
    /// <summary>
    /// 商城UI
    /// </summary>
    AssistUI_Mall,
    /// <summary>
    /// 宝箱UI
    /// </summary>
    AssistUI_ChestUI,
    /// <summary>
    /// 装备洗炼
    /// </summary>
    AssistUI_RefreshEQ,
    /// <summary>
    /// 洗炼石合成
    /// </summary>
    AssistUI_CombineStone,
    /// <summary>
    /// 魔王祭坛
    /// </summary>
    AssistUI_DemonSquare,
    /// <summary>
    /// 炼金分解
    /// </summary>
    AssistUI_Disenchant,
    /// <summary>
    /// 玩法
    /// </summary>
    AssistUI_Action,
    /// <summary>
    /// 小助理
    /// </summary>
    AssistUI_Assistant,
    /// <summary>
    /// 英雄副本
    /// </summary>
    AssistUI_HeroCopy,
    /// <summary>
    /// 杂货铺
    /// </summary>
    AssistUI_HotchPotch,
    /// <summary>
    /// Takes the value 24 from its place between HotchPotch and WorldBoss, and has no description.
    /// </summary>
    AssistUI_SMTower, 
    /// <summary>
    /// 世界boss
    /// </summary>
    AssistUI_WorldBoss,
    /// <summary>
    /// 本服等级排行榜
    /// </summary>
    AssistUI_List_Level,
    /// <summary>
    /// 本服战力排行榜
    /// </summary>
    AssistUI_List_FightPower,
    /// <summary>
    /// 翅膀
    /// </summary>
    AssistUI_Wing,
    /// <summary>
    /// 切磋
    /// </summary>
    AssistUI_PK,
    /// <summary>
    /// 邀请玩家
    /// </summary>
    AssistUI_InvitePlayer,
    /// <summary>
    /// 壮大之路
    /// </summary>
    AssistUI_PowerRoad,
    /// <summary>
    /// 公会
    /// </summary>
    AssistUI_Guild,
    /// <summary>
    /// 宠物
    /// </summary>
    AssistUI_Pet,
    /// <summary>
    /// 合成符石镶嵌灵魂魔印
    /// </summary>
    AssistUI_SocketGemInsert,
    /// <summary>
    /// 兵团
    /// </summary>
    AssistUI_General,
    /// <summary>
    /// 革命
    /// </summary>
    AssistUI_ArChange,
    /// <summary>
    /// 职业技能
    /// </summary>
    AssistUI_RoleSkill,
    /// <summary>
    /// 买点卡
    /// </summary>
    AssistUI_BuyPoint,
    /// <summary>
    /// 符石音乐会
    /// </summary>
    AssistUI_GemConcert,
    /// <summary>
    /// 神魔限时活动副本
    /// </summary>
    AssistUI_LimitCopy,
    // Named by the activity code (ActivityManager.ShowActivityUI, the event calendar); appended
    // so that the values above keep their places.
    AssistUI_MutiManPlay,
    AssistUI_Tort_Hotch,
    Assistu_WorldBoss,
    AssistUI_Exchange,
    AssistUI_Lottery,
    AssistUI_Treasure,
    AssistUI_CrazyRankFrame,
    AssistUIType_Trading,
};
#endregion
