/*
 * The login level's resource loading: when it began (InTime) and the minutes after which a
 * return to the game counts as timed out (NetworkController asks the player to start again).
 * Resources load at once, so the per-tick step has nothing pending.
 */
using System;
using LocalTimeAdjustment;

public static class ResourceLoadingManager
{
    public static DateTime? InTime;

    public static int nTimeOut = 10;

    public static void Runtime_Update()
    {
    }

    /// <summary>Starts the loading again: the login level is loaded anew.</summary>
    public static void ReSetResourceLoading()
    {
        InTime = Localtimeadjustment.Now;
        BundlesController.m_Instance.LoadLevel("RealLogin");
    }
}
