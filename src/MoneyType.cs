/*
 * The currencies a price or cost is paid in (NpcStore.CostType, a guild skill's cost types, a
 * mine's yield): gold 1, gems 2, spirit 3, guild contribution 7, guild merit 9, guild gold 10.
 */
public enum MoneyType
{
    MoneyType_Gold = 1,
    MoneyType_Gem = 2,
    MoneyType_Spirit = 3,
    MoneyType_GuildContribution = 7,
    MoneyType_GuildMerit = 9,
    MoneyType_GuildGlod = 10,
}
