/*
 * The device's local notices: when the game goes to the background a reminder to come back is
 * scheduled a day later; when it returns the scheduled notices are cleared.
 */
using System;
using System.Collections.Generic;
using LocalTimeAdjustment;

public class PushManager
{
    public class LocalNotice
    {
        public string key;
        public DateTime time;
    }

    public static PushManager myPushMgr = new PushManager();

    public readonly List<LocalNotice> m_Notices = new List<LocalNotice>();

    public void PushAndroid()
    {
        LocalNotice notice = new LocalNotice();
        notice.key = "PushComeBack";
        notice.time = Localtimeadjustment.Now.AddDays(1);
        m_Notices.Add(notice);
    }

    public void ClearLoca()
    {
        m_Notices.Clear();
    }
}
