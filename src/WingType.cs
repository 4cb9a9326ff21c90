/*
 * The wing operations that NetLogic.WingOperate sends.
 */
public enum WingType : byte
{
    WingShow = 0,
    WingUpgrade = 1,
    WingReplace = 2,
}
