/*
 * The kinds of item slot, as a slot's GetSlotType reports them.
 */
public enum SlotType
{
    SLOT_BAG = 0,
    SLOT_PET_SKILL = 3,
}
