/*
 * How an item is got, sent with an item pickup (raised event 135). The robot also sends 248
 * for a monster's drop and 250 for a story item.
 */
public enum E_ItemType : byte
{
    COMPOSE_ITEM_TASK = 249,
}
