/*
 * The ranking lists that ListManager.ApplyOpenUI asks for. The three challenge modes' lists follow
 * each other, so that ChallengeFrame opens mode i's list as (ListType)(3 + i).
 */
public enum ListType
{
    List_None = 0,
    List_Challenge0 = 3,
    List_Challenge1 = 4,
    List_Challenge2 = 5,
    List_WorldBoss = 6,
}
