/*
 * One result of the account peer (PlatAccountPeer) waiting for the game: its kind and values.
 */
public class AccountPeer_EventArgs
{
    public AccountPeer_TYPES Type;
    public object[] args;
}
