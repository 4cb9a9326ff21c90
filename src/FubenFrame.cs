/*
 * The copy (dungeon) screen. Its openers set the mode it shows (multiplayer copies, the demon
 * square) with SetType after it opens.
 */
public class FubenFrame : IFrame
{
    public FubenFrameType m_Type = FubenFrameType.SINGLE_MAN;

    public void SetType(FubenFrameType type)
    {
        m_Type = type;
    }
}
