/*
 * The detail beside the strengthening screen: ShowSlot shows the chosen equipment part, its name
 * key "EquipPart_" + slot on lb_Slot.
 */
public class StrengthLevelDetialFrame : IFrame
{
    public UILocalize lb_Slot;

    public int m_nSlot = -1;

    public void ShowSlot(int slot)
    {
        m_nSlot = slot;
        if (lb_Slot != null)
        {
            lb_Slot.Key = "EquipPart_" + slot.ToString();
        }
    }
}
