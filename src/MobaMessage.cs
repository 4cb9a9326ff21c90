/*
 * Protocol codes of the activity system, in the namespace the activity code names: the activity
 * kinds (ActivityConfig.nType), the sub-kinds of the DIY kind (ActivityConfig.nSubType) and the
 * cost codes sent with NetLogic.CostMoneyAndOther.
 */
namespace MobaMessage
{
    /// <summary>
    /// Activity kind, the nType column of ActivityConfig. The code also tests a few kinds by plain
    /// number (-1 announcement, 4 equipment store, 13 notice, 1046 pinned event), so none of the
    /// values below takes those numbers.
    /// </summary>
    public enum LAT_TYPE
    {
        LAT_TOP_UP_APPROACH = 1,        //充值途径
        LAT_SEVEN_DAYS_TOP = 2,         //七日排行
        LAT_LEVEL_TOP = 3,              //等级排行
        LAT_SPECIAL_GIFT = 5,           //特价礼包
        LAT_SPLINTER = 6,               //碎片兑换
        LAT_WISH = 7,                   //许愿树
        LAT_DIY = 8,                    //自定义
        LAT_GEM_CONVERSION = 9,         //宝石兑换
        LAT_SIGN_IN = 10,               //签到
        LAT_GLOBAL_STATISTICS_ACT = 11, //全服统计
    }

    /// <summary>
    /// Sub-kind of a LAT_DIY activity, the nSubType column of ActivityConfig.
    /// </summary>
    public enum LAT_DIY_SUBTYPE
    {
        LAT_QIU_QIU_LE = 1,             //球球乐
        LAT_EXCHANGE_BY_WORD = 2,       //集字兑换
    }

    /// <summary>
    /// Cost codes of CostMoneyAndOther that the activity code sends.
    /// </summary>
    public enum MsgID
    {
        MONEY2234321 = 60,              //购买月卡活动
    }
}
