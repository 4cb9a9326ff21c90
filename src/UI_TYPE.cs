/*
 * Kinds of screen data asked for with NetLogic.CommonGetUIInfoEvent; the reply carries the same
 * kind back so that it reaches the screen that asked.
 */
namespace Games.GlobeDefine
{
    public enum UI_TYPE
    {
        TYPE_SPECIAL_ACTIVITY_RANK = 1,     //特殊活动排行
    }
}
