/*
 * The hero's gem bag (m_HeroGemPack) and the gem-conversion slot: Replace puts a gem of the bag
 * into the conversion slot, needConvertItemNum holds how many of it are to be converted. Listeners
 * hear of a gem taken out of or put into the slot (onUnEquipItem, onEquipItem) and of gems set in
 * or taken out of a worn item (onChangeEqGems).
 */
public class SocketGemManager
{
    public delegate void VoidDelegate();

    private static SocketGemManager mInstance;

    public static SocketGemManager MySocketGemManager
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new SocketGemManager();
            }
            return mInstance;
        }
    }

    public HeroBasePack m_HeroGemPack = new HeroBasePack(HeroBasePack.BackpackType.GemPack, 4, 5, null);

    public VoidDelegate onChangeEqGems;
    public VoidDelegate onUnEquipItem;
    public VoidDelegate onEquipItem;

    public int needConvertItemNum;

    /// <summary>The gem in the conversion slot and the bag slot it came from (-1 for none).</summary>
    public InvGameItem m_ConvertItem;
    public int m_ConvertSlot = -1;

    /// <summary>Puts the gem of bag slot into the conversion slot; returns the gem that was there.</summary>
    public InvGameItem Replace(InvGameItem item, int slot)
    {
        InvGameItem old = m_ConvertItem;
        m_ConvertItem = item;
        m_ConvertSlot = item != null ? slot : -1;
        return old;
    }
}
