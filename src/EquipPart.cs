/*
 * The parts of a role's model that equipment dresses: the index into a role's DressingModels.
 */
public enum EquipPart
{
    Head = 0,
    Body = 1,
    Shoulder = 2,
    Hands = 3,
    Belt = 4,
    Shoes = 5,
    Weapon = 6,
    None = 7,
}
