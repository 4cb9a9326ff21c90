/*
 * Return codes of the game server's replies.
 */
public enum RET_CODE
{
    RET_CODE_SUCCESS = 0,
    RET_CODE_CREATE_ACCOUNT_SUCESS = 1,
}
