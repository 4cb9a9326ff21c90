/*
 * Keys of the values inside the monster sync events (NetEventType), each a byte key of the
 * event's Hashtable.
 */
public enum ParameterCode : byte
{
    monsterId = 1,
    nowAni = 2,
    nowAI = 3,
    playerId = 4,
    patrol_new_pos = 5,
    nav_dest = 6,
    nav_stopdis = 7,
    nav_speed = 8,
}
