/*
 * The hero's peerage (rank title): its level, -1 while the hero has none.
 */
public class HeroPeerage
{
    public int m_nLevel = -1;
}
