// Stand-in for the Google Play Games plug-in (GooglePlayGames.PlayGamesPlatform) and for the
// engine's Social API that it plugs into (UnityEngine.Social, UnityEngine.SocialPlatforms): a
// plain stand-in written from the callers in src/. Nobody is signed in: progress reports answer
// false.
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ISocialPlatform
    {
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
    }
}

namespace UnityEngine
{
    public static class Social
    {
        /// <summary>The active platform: a local one that reports nothing, until a plug-in activates.</summary>
        public static ISocialPlatform Active { get; set; } = new LocalPlatform();

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Active.ReportProgress(achievementID, progress, callback);
        }

        class LocalPlatform : ISocialPlatform
        {
            public void ReportProgress(string achievementID, double progress, Action<bool> callback) { callback?.Invoke(false); }
        }
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        static readonly PlayGamesPlatform instance = new PlayGamesPlatform();

        /// <summary>Makes Play Games the active social platform.</summary>
        public static void Activate() { Social.Active = instance; }

        /// <summary>No achievement screen exists here; does nothing.</summary>
        public void ShowAchievementsUI() { }

        /// <summary>Answers false (not signed in).</summary>
        public void ReportProgress(string achievementID, double progress, Action<bool> callback) { callback?.Invoke(false); }
    }
}
