/*
 * The soul data of a soul-stone item: its config row, level and experience. The amount it adds
 * is the config's amount at its level.
 */
public class SoulStone
{
    public SoulStoneAttr m_SoulAttr;
    public int m_nLevel = 1;
    public int m_nExp;

    public int m_AddNum
    {
        get
        {
            if (m_SoulAttr == null || m_SoulAttr.AddNum == null || m_SoulAttr.AddNum.Length == 0)
            {
                return 0;
            }
            int index = m_nLevel - 1;
            if (index < 0)
            {
                index = 0;
            }
            if (index >= m_SoulAttr.AddNum.Length)
            {
                index = m_SoulAttr.AddNum.Length - 1;
            }
            return m_SoulAttr.AddNum[index];
        }
    }
}
