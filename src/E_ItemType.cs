/*
 * How an item is got, sent with an item pickup (raised event 135, NetLogic.GetItem): a monster's
 * drop lying in the scene, a task item, a story item.
 */
public enum E_ItemType : byte
{
    DROP_ITEM = 248,
    COMPOSE_ITEM_TASK = 249,
    STORY_ITEM = 250,
}
