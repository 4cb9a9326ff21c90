/*
 * The role classes' names (localization keys), indexed by role type - 1 (Worrior 1, Archer 2,
 * Mage 3).
 */
public static class ProfessionDefine
{
    public static readonly string[] proessions = new string[] { "Worrior", "Archer", "Mage" };
}
