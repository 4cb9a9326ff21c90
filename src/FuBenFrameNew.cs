/*
 * The newer copy (dungeon) screen that the main screen opens on return to the city; the opener
 * sets its mode with SetType.
 */
public class FuBenFrameNew : IFrame
{
    public FubenFrameType m_Type = FubenFrameType.SINGLE_MAN;

    public void SetType(FubenFrameType type)
    {
        m_Type = type;
    }
}
