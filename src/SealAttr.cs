/*
 * The seal data of a seal item, per attribute position (0 to 2): the best value its roll can
 * reach and the range of the current roll.
 */
public class SealAttr
{
    public int[] m_nMax = new int[] { -1, -1, -1 };
    public int[] m_nThisMin = new int[3];
    public int[] m_nThisMax = new int[3];
}
