/*
 * The game's clock, kept in step with the server: it starts at the device's time, is set from the
 * server's time when that arrives, and NetworkController advances it one second a second.
 */
using System;

namespace LocalTimeAdjustment
{
    public static class Localtimeadjustment
    {
        private static DateTime now = DateTime.Now;

        public static DateTime Now
        {
            get { return now; }
        }

        public static void SetServerTime(DateTime serverTime)
        {
            now = serverTime;
        }

        public static void AddSeconds(double seconds)
        {
            now = now.AddSeconds(seconds);
        }
    }
}
