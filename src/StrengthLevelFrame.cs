/*
 * The equipment strengthening screen: its slots are the equipment parts, and the chosen one
 * (m_nActiveSlot, 0 until another is chosen) is what the detail screen beside it shows.
 */
public class StrengthLevelFrame : IFrame
{
    public int m_nActiveSlot;

    public int GetActiveSlot()
    {
        return m_nActiveSlot;
    }
}
