/*
 * Copy (dungeon) kinds: CopyConfig.m_nCopyType holds a CopyType; FubenFrameType is the mode the
 * copy screens open in; MultipleStatus is a member's state in a multiplayer copy team.
 */
public enum CopyType
{
    COPY_TYPE_NORMAL,
    COPY_TYPE_LEVEL_GROUP,
    COPY_TYPE_ACT_TEMPLE,
    BossCopy,
    COPY_TYPE_CHALLENGE,
}

public enum FubenFrameType
{
    SINGLE_MAN,
    Muti_MAN,
    DEMON_SQUARE,
}

public enum MultipleStatus
{
    MultipleStatus_None,
    MultipleStatus_Ready,
}
