/*
 * The lock object that PlatAccountPeer's worker thread and its callers take (Monitor) around the
 * account peer's service calls.
 */
public class LOCK_TEST
{
}
