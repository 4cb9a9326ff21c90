/*
 * Shared protocol numbers of the client: the ids of the fixed rewards claimed through
 * NetLogic.GetDynamicAcitveReward (they share the id space of the activities, so they take values
 * that no activity row uses) and the kinds of ranking list asked for by NetLogic.GetTopList.
 */
public class GlobalController
{
    public enum _TabActiveAwardType
    {
        /// <summary>The gem gift of the main screen's gem button (UIGemGift).</summary>
        AWARD_TYPE_GEM_XIANGQUAN = 9001,
    }

    public enum _TabTopListType
    {
        TOP_LIST_SYSTOP_SPIRITPLAY = 1,
    }
}
