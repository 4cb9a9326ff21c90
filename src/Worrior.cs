/*
 * The three role classes, one enum each, as the skill code compares a role type with them.
 */
public enum Worrior
{
    Worrior = 1,
}

public enum Archer
{
    Archer = 2,
}

public enum Mage
{
    Mage = 3,
}
