/*
 * A castle defender's state (PKPlayerInfo.status), sent as an int: 0 not defending, 1 defending,
 * 2 beaten.
 */
public enum GuardType
{
    NotGuard = 0,
    Guard = 1,
    Beaten = 2,
}
