/*
 * The kinds of multiplayer event that the connection code queues with
 * MultiplayManager.AddNewEvent and MultiplayManager raises, in order, from its UpdateEvent.
 */
public enum MPETypes
{
    DISCONNECT,
    NETWORKERROR,
    GET_ROLE_INFOR,
    ENTER_GAME,
    CREATE_ROOM_OK,
    JOIN_ROOM_OK,
    ENTER_MUTI_COPY,
}
