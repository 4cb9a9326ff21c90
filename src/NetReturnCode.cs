/*
 * Return codes of the game server's item and skill replies.
 */
public enum NetReturnCode : byte
{
    CheckSuccess = 0,
}
