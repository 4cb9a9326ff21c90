// Stand-in for the Adjust analytics SDK (namespace com.adjust.sdk): a plain stand-in written from
// the callers in src/. It records nothing, sends nothing and calls no delegate.
using System;

namespace com.adjust.sdk
{
    public enum AdjustEnvironment { Sandbox }

    public enum AdjustLogLevel { Verbose }

    public class AdjustAttribution
    {
        public string trackerName;
        public string trackerToken;
        public string network;
        public string campaign;
        public string adgroup;
        public string creative;
    }

    public class AdjustConfig
    {
        public AdjustConfig(string appToken, AdjustEnvironment environment) { }
        public void setLogLevel(AdjustLogLevel logLevel) { }
        public void setAttributionChangedDelegate(Action<AdjustAttribution> attributionChangedDelegate) { }
        public void setLogDelegate(Action<string> logDelegate) { }
    }

    public class AdjustEvent
    {
        public AdjustEvent(string eventToken) { }
        public void setRevenue(double amount, string currency) { }
    }

    public static class Adjust
    {
        public static void start(AdjustConfig config) { }
        public static void setEnabled(bool enabled) { }
        public static void setOfflineMode(bool enabled) { }
        public static void trackEvent(AdjustEvent adjustEvent) { }
    }
}
