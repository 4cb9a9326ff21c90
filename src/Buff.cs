/*
 * Defines combat codes: base attributes, attribute rows for the character screen, attack elements,
 * buff logic ids with their sub-types and limits, and buff timing kinds. The element and limit
 * enums use powers of two, so several can be OR-ed into one int, while the others count up.
 */
using UnityEngine;

#region NEW DEFINE



/// <summary>
/// ATTR_NUM is 4, the number of attributes before it.
/// </summary>
internal enum Attr
{
    F_STR = 0,
    F_DEX,
    F_INT,
    F_STA,
	ATTR_NUM
};
#region DEFINE
//ATTRFORUI_TYPE_DEFINE
//
public enum AttrForUI
{
    /// <summary>
    /// Values are explicit from 0 to 31, and UI_MAXNUM equals the number of rows before it.
    /// </summary>
    UI_TITLE = 0,
    UI_LEVEL = 1,
    UI_VIT = 2,
    UI_STR = 3,
    UI_AGI = 4,
    UI_INT = 5,
    UI_DAMAGE = 6,
    UI_CRI_PERCENT = 7,
    UI_ATTACK_POWER = 8,
    UI_CRI_CLASS = 9,
    UI_CRI_DAMAGE = 10,
    UI_COLD_ATK = 11,
    UI_FIRE_ATK = 12,
    UI_POISON_ATK = 13,
    UI_LIGHT_ATK = 14,
    UI_LIFE = 15,
    UI_ARMOR_CLASS = 16,
    UI_COLD_RES = 17,
    UI_FIRE_RES = 18,
    UI_POISON_RES = 19,
    UI_LIGHT_RES = 20,
    UI_DODGE = 21,
    UI_DODGE_PERCENT = 22,
    UI_HP_RECOVER = 23,
    UI_MONEY01 = 24,
    UI_MONEY02 = 25,
    UI_MP_RECOVER = 26,
    UI_HP_RECOVER_ONKILL = 27,
    UI_HP_RECOVER_ONHIT = 28,
    UI_HP_STEAL = 29,
    UI_Heal_Lv = 30,
    UI_MAXNUM = 31,
};

public enum AttackType
{
    /// <summary>
    /// Bit flags, so Fire|Cold gives 6; NoDefence is 0, so it needs an equality test, because
    /// masking with 0 always yields 0.
    /// </summary>
    AttackType_NoDefence = 0,
    AttackType_Physic = 1,
    AttackType_Cold = 2,
    AttackType_Fire = 4,
    AttackType_Light = 8,
    AttackType_Poison = 16,
};
#endregion
internal static class BUFFLOGIC_ID
{
    /// <summary>
    /// Ids run from 0 to 9, while the FIXVALUE and Active sub-type enums below start at 1.
    /// </summary>
    internal const int BUFFLOGIC_BASE = 0;
    internal const int BUFFLOGIC_FIXVALUE = 1;
    internal const int BUFFLOGIC_LIMIT = 2;
    internal const int BUFFLOGIC_ACTIVE = 3;
    internal const int BUFFLOGIC_RESILIENCE = 4;
    internal const int BUFFLOGIC_OVERYLAY_BYSKILLID = 5;
    internal const int BUFFLOGIC_KEEPOUT_DAMAGE = 6;
    internal const int BUFFLOGIC_FIXLIMIT = 7;
    internal const int BUFFLOGIC_TRAPCONTINUE = 8;
    internal const int BUFFLOGIC_IMMUNOLOGY = 9;
}
//logic1 fixvalue
public enum BUFFLOGIC_FIXVALUE_TYPE
{
    FIXVALUE_TYPE_MOVESPEED = 1,
    FIXVALUE_TYPE_MAXHP = 2,
    FIXVALUE_TYPE_DEFANCE = 3,
    FIXVALUE_TYPE_ATTACKDAMAGE = 4,
    FIXVALUE_TYPE_FINALDAMAGE_FIX = 5,
    FIXVALUE_TYPE_RESISTANCE = 6,
    FIXVALUE_TYPE_SKILLCOST = 7,
    FIXVALUE_TYPE_MP_RECOVER = 8,
    FIXVALUE_TYPE_CRITICALPER = 9,
    FIXVALUE_TYPE_DODGE = 10,
};
//logic3 active
public enum BuffLogic_Active_Type
{
    BuffLogic_Active_Type_MpUp = 1,
    BuffLogic_Active_Type_HpUp = 2,
    BuffLogic_Active_Type_Damage = 3,
};
//logic7 limit and fistvalue
public enum BUFF_LIMIT
{
    /// <summary>
    /// These flags combine, so a value of 3 forbids both moving and using skills.
    /// </summary>
    BUFF_LIMIT_CANT_MOVE = 1,
    BUFF_LIMIT_CANT_USESKILL = 2,
    BUFF_LIMIT_CANT_USEITEM = 4,
    BUFF_LIMIT_CANT_ATTACK = 8,
};
public enum BUFF_FIX_FINALDAMAGE_TYPE
{
    /// <summary>
    /// Uses the same bit per element as AttackType, so one mask carries over to the other.
    /// </summary>
    Physic_Fix_type = 1,
    Cold_fix_type = 2,
    Fire_fix_type = 4,
    Light_fix_type = 8,
    Posion_fix_type = 16,
};
public enum BUFF_TYPE
{
    /// <summary>
    /// BUFF_TYPE_NONE is 0, so an unset field reads as no buff type.
    /// </summary>
    BUFF_TYPE_NONE = 0,
    BUFF_TYPE_CONTINUOUS = 1,
    BUFF_TYPE_INTERVAL = 2,
    BUFF_TYPE_ONCE = 3,
    BUFF_TYPE_PERMANENT = 4,
};

#endregion
