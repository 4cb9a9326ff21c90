/*
 * Result codes of a payment as the login server returns them (the return code of operation 6).
 */
public enum PAY_RESULT : short
{
    R_SUCCESS = 0,
}
