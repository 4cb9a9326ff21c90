/*
 * Cost kinds for NetLogic.CostMoneyAndOther that are named in the code (the world boss buff).
 */
public enum ConstDefineCostType
{
    _WorldBoss = 30,
}
