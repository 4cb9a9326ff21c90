/*
 * The kind of scene (or copy) the player is in; CopyManager's current copy type is read as one of
 * these, and the server is told the kind when a scene is entered.
 */
public enum SCENETYPE : byte
{
    SCENETYPE_MAIN,
    SCENETYPE_SINGLE_COPY,
    SCENETYPE_MULTI_COPY,
}
