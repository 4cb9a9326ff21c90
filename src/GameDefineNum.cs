/*
 * The rows of the GameDefine tuning table (column ID), as SceneDefine reads them. Each name's
 * value is its row's id in GameDefine.csv.
 */
public enum GameDefineNum
{
    GameDefine_Damage_Reduce = 1,
    GameDefine_Damage_ReduceMax = 2,
    GameDefine_AC_Reduce = 3,
    GameDefine_Cri_Multiple = 4,
    GameDefine_PetHurt_Percent = 5,
    GameDefine_Guild = 6,
    GameDefine_GuildDonationGem = 7,
    GameDefine_GuildDonationShareRatio = 8,
    GameDefine_GuildTaskRings = 9,
    GameDefine_GuildCombatTime = 10,
    GameDefine_GuildCombat_LianShenFen = 11,
    GameDefine_GuildCombat_ClearCombatCount = 12,
    GameDefine_SkillTrainning_Cost = 13,
    GameDefine_SkillTrainning_Spirit = 14,
    GameDefine_WingOpenLv = 15,
    GameDefine_WingsItem = 16,
    GameDefine_VipGiftLimit = 17,
    GameDefine_SignDayGem = 18,
    GameDefine_Catch_Free = 19,
    GameDefine_YaoQing_mobile = 20,
    GameDefine_BeInvited_RewardandLv = 21,
    /// <summary>Gems to open a seal's next attribute slot, by the number already open.</summary>
    GameDefine_SealSlotGem = 22,
    /// <summary>GuildStoreFrame looks for this row by its number, 77.</summary>
    GameDefine_GuildStoreUpgrade = 77,
    GameDefine_GuildStoreItemNum = 78,
}
