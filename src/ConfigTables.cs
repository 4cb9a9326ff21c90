/*
 * Loads every config table from Resources (CsvHelper.ParseCSV through each table's load()), as
 * the game's start does before anything reads a table. The managers that build from a table
 * start first, so that they see it load: the activities are made from ActivityConfig.
 */
public static class ConfigTables
{
    public static void LoadAll()
    {
        ActivityManager.MyActivityManager.Init();
        GameDefine.load();
        VIP.load();
        Language.load();
        MissionInfoConfig.load();
        MonsterConfig.load();
        MonsterPrefabConfig.load();
        MusicConfig.load();
        NpcMap.load();
        NpcStore.load();
        OccSkills.load();
        OrnamentsBox.load();
        OrnamentsSuit.load();
        PayConfig.load();
        PayGiftConfig.load();
        ServerConfig.load();
        ActivityConfig.load();
        ArenaWard.load();
        AssistantAward.load();
        AssistantConfig.load();
        BuffConfig.load();
        Collect.load();
        CopyConfig.load();
        CopyMonsterConfig.load();
        GiftConfig.load();
        GiftItemEx.load();
        GuildConfig.load();
        GuildPersonalSkill.load();
        HotchpotchConfig.load();
        InlaidStones.load();
        ItemQuality.load();
        LuckyTree.load();
        MineConfig.load();
        PetConfig.load();
        PetSkill.load();
        SetConfig.load();
        SkillPrefabConfig.load();
        SkillTraining.load();
        SocketConfig.load();
        SoulStoneAttr.load();
        WingConfig.load();
        WorldCopyAttackReward.load();
        WorldCopyBuff.load();
        itemStrengthen.load();
        itemconfig.load();
        skillsconfig.load();
    }
}
