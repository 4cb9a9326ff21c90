/*
 * The soul stone bag screen. Opened beside the soul catching screen, it is put in catch mode: the
 * exchange button hidden and the one-key catch button shown.
 */
public class SoulStoneBagFrame : IFrame
{
    public UIEventListener btn_ExchangeSoulStone;
    public UIEventListener btn_KeyCatchSoul;
}
