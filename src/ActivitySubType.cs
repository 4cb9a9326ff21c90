/*
 * Values of ActivityConfig columns that the activity centre reads by name: the sub-kind of a notice
 * activity (nSubType: whether its announcement shows a Go button, or the wing event) and the page an
 * announcement's Go button opens (openUI).
 */

/// <summary>
/// nSubType of a notice activity (nType 13). 0 is left to the other kinds, which read nSubType as
/// their own number.
/// </summary>
public enum ActivitySubType
{
    Type_ShowTab = 1,       //显示前往按钮
    Type_NoShowTab = 2,     //不显示前往按钮
    Wing = 3,               //翅膀活动
}

/// <summary>
/// openUI of an announcement: the outside page its Go button opens.
/// </summary>
public enum ActivityOpenUI
{
    ActivityOpenUI_FackBookAccount = 101,
    ActivityOpenUI_Official_Website = 102,
    ActivityOpenUI_VideoWeb = 103,
    ActivityOpenUI_Persent_Alter = 104,
    ActivityOpenUI_US_Story = 105,
    ActivityOpenUI_Role_Info = 106,
    ActivityOpenUI_All_FanArts = 107,
    ActivityOpenUI_All_News = 108,
    ActivityOpenUI_General_Discussion = 109,
    ActivityOpenUI_Twitch = 110,
    ActivityOpenUI_Kamcord = 111,
}
