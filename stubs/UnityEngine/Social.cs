// Stand-in for UnityEngine.Social, UnityEngine.SocialPlatforms.ILocalUser, IAchievement and
// UnityEngine.SocialPlatforms.GameCenter.GameCenterPlatform (Game Center / Google Play, not available here):
// the local user is never signed in, every request calls back false (no achievements loaded), the native UIs
// show nothing.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface IAchievement
    {
        string id { get; set; }
        double percentCompleted { get; set; }
        bool completed { get; }
    }

    internal class LocalUser : ILocalUser
    {
        public bool authenticated { get { return false; } }
        public void Authenticate(Action<bool> callback) { if (callback != null) callback(false); }
    }
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
    public class GameCenterPlatform
    {
        public static void ResetAllAchievements(Action<bool> callback) { if (callback != null) callback(false); }
        /// <summary>
        /// Empty here: in Unity this sets whether Game Center shows its own banner when an
        /// achievement is completed, while this stub ignores the value.
        /// </summary>
        public static void ShowDefaultAchievementCompletionBanner(bool value) { }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        static readonly ILocalUser _localUser = new LocalUser();

        public static ILocalUser localUser { get { return _localUser; } }

        public static void ReportScore(long score, string board, Action<bool> callback) { if (callback != null) callback(false); }
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { if (callback != null) callback(false); }
        public static void LoadAchievements(Action<IAchievement[]> callback) { if (callback != null) callback(new IAchievement[0]); }
        /// <summary>
        /// Empty here, like ShowLeaderboardUI below: Unity opens the platform's own achievements
        /// view, while this stub shows nothing.
        /// </summary>
        public static void ShowAchievementsUI() { }
        public static void ShowLeaderboardUI() { }
    }
}
