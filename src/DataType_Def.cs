/// <summary>
/// Groups shared codes: backpack kinds as short constants, a single board kind, and challenge
/// message and ACTCOPY_OPERATE operation codes as byte constants, all visible only within this
/// assembly apart from the board enum.
/// </summary>
public static class BACKPACK_TYPE 
{
    internal const short NoBackpack = 0;
    internal const short HeroBackpack = 1;
    internal const short SoulPack = 2;
    internal const short SealPack = 3;
    internal const short FeatherPack = 4;
    internal const short PetSkillPack = 5;
}

public enum BOARD_TYPE
{
    RANK = 0,
}

public static class CHALLENGE_MESSAGE_TYPE 
{
    /// <summary>
    /// Codes start at 1, so a zero byte is not a challenge message.
    /// </summary>
    internal const byte CMT_BUFF_OPEN = (byte)1;
    internal const byte CMT_BUFF_SELECT = (byte)2;
    internal const byte CMT_BUFF_RAND = (byte)3;
    internal const byte CMT_END_LAYER = (byte)4;
    internal const byte CMT_GET_GIFT = (byte)5;
    internal const byte CMT_BUY_TIMES = (byte)6;
    internal const byte CMT_RAND_START = (byte)7;
    internal const byte CMT_GET_RANK = (byte)8;
}




public static class ACTCOPY_OPERATE
{
    /// <summary>
    /// These codes also start at 1.
    /// </summary>
    internal const byte OPERATE_ADD_TIME = (byte)1;
    internal const byte OPERATE_RANDOM_COPYID = (byte)2;
}
