/*
 * Gift enums shared by the activity, assistant, arena and main-screen code: the claim state of a
 * reward (as the server sends it), the two challenge reward kinds, and the purchase-period code of
 * an activity gift (ActivityConfig.nwardtime).
 */

/// <summary>
/// Claim state of one reward. The server sends it as a number; Gift_None (0) is also the state of
/// a reward nobody has reported yet.
/// </summary>
public enum GiftStatus
{
    Gift_None = 0,      //未达成
    Gift_CanGet = 1,    //可领取
    Gift_Got = 2,       //已领取
}

/// <summary>
/// The challenge reward asked for by ArenaManager.ApplyGetChallengeGift.
/// </summary>
public enum GiftType
{
    Gift_Clear = 0,     //通关奖励
    Gift_Rank = 1,      //排名奖励
}

namespace Games.Items
{
    /// <summary>
    /// Purchase-period code of an activity gift, read from ActivityConfig.nwardtime. GIFT_NO_LIMIT
    /// lifts the purchase-count cap in SingleActivity.ApplyGetGift; other codes keep it.
    /// </summary>
    public enum GIFT_CD_TYPE
    {
        GIFT_NO_LIMIT = -1,
    }
}
