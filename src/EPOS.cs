/*
 * Equipment positions, as indexes into a role's dress models (0 weapon, 1 clothes, 2 pants,
 * 3 gloves, 4 boots, 5 hat).
 */
public enum EPOS
{
    EPOS_WEAPON,
    EPOS_COAT,
    EPOS_PANTS,
    EPOS_GLOVES,
    EPOS_SHOES,
    EPOS_HAT,
}
