// Stand-in for UnityEngine.Social and UnityEngine.SocialPlatforms (Unity's engine): a local user that signs in at
// once; scores reported while signed in and achievements are kept in memory (a score reported
// signed out is refused); the platform UIs only log.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public enum UserState { Online = 0, OnlineAndAway = 1, OnlineAndBusy = 2, Offline = 3, Playing = 4 }
    public enum UserScope { Global = 0, FriendsOnly = 1 }
    public enum TimeScope { Today = 0, Week = 1, AllTime = 2 }

    public struct Range
    {
        public int from, count;
        public Range(int fromValue, int valueCount) { from = fromValue; count = valueCount; }
    }

    public interface IUserProfile
    {
        string userName { get; }
        string id { get; }
        bool isFriend { get; }
        UserState state { get; }
        Texture2D image { get; }
    }

    public interface ILocalUser : IUserProfile
    {
        void Authenticate(Action<bool> callback);
        void Authenticate(Action<bool, string> callback);
        void LoadFriends(Action<bool> callback);
        IUserProfile[] friends { get; }
        bool authenticated { get; }
        bool underage { get; }
    }

    public interface IScore
    {
        void ReportScore(Action<bool> callback);
        string leaderboardID { get; set; }
        long value { get; set; }
        DateTime date { get; }
        string formattedValue { get; }
        string userID { get; }
        int rank { get; }
    }

    public interface IAchievement
    {
        void ReportProgress(Action<bool> callback);
        string id { get; set; }
        double percentCompleted { get; set; }
        bool completed { get; }
        bool hidden { get; }
        DateTime lastReportedDate { get; }
    }

    public interface ILeaderboard
    {
        void SetUserFilter(string[] userIDs);
        void LoadScores(Action<bool> callback);
        bool loading { get; }
        string id { get; set; }
        UserScope userScope { get; set; }
        Range range { get; set; }
        TimeScope timeScope { get; set; }
        IScore localUserScore { get; }
        uint maxRange { get; }
        IScore[] scores { get; }
        string title { get; }
    }

    // The members Social forwards to; another platform (e.g. Google Play Games' stand-in) may implement it and be
    // set as Social.Active.
    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void LoadScores(string leaderboardID, Action<IScore[]> callback);
        void LoadAchievements(Action<IAchievement[]> callback);
        void ShowAchievementsUI();
        void ShowLeaderboardUI();
    }
}

namespace UnityEngine.SocialPlatforms.Impl
{
    public class UserProfile : IUserProfile
    {
        public string userName { get; set; } = "LocalUser";
        public string id { get; set; } = "0";
        public bool isFriend { get; set; }
        public UserState state { get; set; } = UserState.Online;
        public Texture2D image { get; set; }
    }

    public class LocalUser : UserProfile, ILocalUser
    {
        public bool authenticated { get; set; }
        public bool underage { get; set; }
        public IUserProfile[] friends { get { return new IUserProfile[0]; } }
        public void Authenticate(Action<bool> callback) { authenticated = true; callback?.Invoke(true); }
        public void Authenticate(Action<bool, string> callback) { authenticated = true; callback?.Invoke(true, null); }
        public void LoadFriends(Action<bool> callback) { callback?.Invoke(true); }
    }

    public class Score : IScore
    {
        public string leaderboardID { get; set; }
        public long value { get; set; }
        public DateTime date { get; set; } = DateTime.Now;
        public string formattedValue { get { return value.ToString(); } }
        public string userID { get; set; } = "0";
        public int rank { get; set; } = 1;
        public void ReportScore(Action<bool> callback) { Social.ReportScore(value, leaderboardID, callback); }
    }

    public class Achievement : IAchievement
    {
        public string id { get; set; }
        public double percentCompleted { get; set; }
        public bool completed { get { return percentCompleted >= 100.0; } }
        public bool hidden { get; set; }
        public DateTime lastReportedDate { get; set; }
        public void ReportProgress(Action<bool> callback) { Social.ReportProgress(id, percentCompleted, callback); }
    }

    public class Leaderboard : ILeaderboard
    {
        public bool loading { get; private set; }
        public string id { get; set; }
        public UserScope userScope { get; set; }
        public Range range { get; set; } = new Range(1, 10);
        public TimeScope timeScope { get; set; } = TimeScope.AllTime;
        public IScore localUserScore { get; private set; }
        public uint maxRange { get; private set; }
        public IScore[] scores { get; private set; } = new IScore[0];
        public string title { get { return id; } }
        /// <summary>
        /// SetUserFilter ignores the IDs in this stub; Unity's Leaderboard keeps them for the
        /// platform to filter the loaded scores by.
        /// </summary>
        public void SetUserFilter(string[] userIDs) { }
        public void LoadScores(Action<bool> callback)
        {
            Social.LoadScores(id, s => { scores = s; maxRange = (uint)s.Length; localUserScore = s.FirstOrDefault(); callback?.Invoke(true); });
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    using UnityEngine.SocialPlatforms.Impl;

    public class Local : ISocialPlatform
    {
        readonly LocalUser m_User = new LocalUser();
        public readonly Dictionary<string, List<long>> Scores = new Dictionary<string, List<long>>();
        public readonly Dictionary<string, double> Achievements = new Dictionary<string, double>();

        public ILocalUser localUser { get { return m_User; } }
        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!m_User.authenticated)
            {
                callback?.Invoke(false);
                return;
            }
            board = board ?? "";
            if (!Scores.TryGetValue(board, out var l)) Scores[board] = l = new List<long>();
            l.Add(score);
            Debug.Log("Social: ReportScore " + score + " to " + board);
            callback?.Invoke(m_User.authenticated);
        }
        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Achievements[achievementID ?? ""] = progress;
            Debug.Log("Social: ReportProgress " + achievementID + " " + progress);
            callback?.Invoke(m_User.authenticated);
        }
        public void LoadScores(string leaderboardID, Action<IScore[]> callback)
        {
            Scores.TryGetValue(leaderboardID ?? "", out var l);
            var best = l == null || l.Count == 0 ? new IScore[0] : new IScore[] { new Score { leaderboardID = leaderboardID, value = l.Max(), rank = 1 } };
            callback?.Invoke(best);
        }
        public void LoadAchievements(Action<IAchievement[]> callback)
        {
            callback?.Invoke(Achievements.Select(kv => (IAchievement)new Achievement { id = kv.Key, percentCompleted = kv.Value }).ToArray());
        }
        public void ShowAchievementsUI() { Debug.Log("Social: ShowAchievementsUI"); }
        public void ShowLeaderboardUI() { Debug.Log("Social: ShowLeaderboardUI"); }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        static ISocialPlatform s_active;
        /// <summary>
        /// The first read always creates a Local platform in this stub; Unity picks the platform of
        /// the build target, such as Game Center on iOS.
        /// </summary>
        public static ISocialPlatform Active { get { return s_active ?? (s_active = new Local()); } set { s_active = value; } }
        public static ILocalUser localUser { get { return Active.localUser; } }
        public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { Active.ReportProgress(achievementID, progress, callback); }
        public static void LoadScores(string leaderboardID, Action<IScore[]> callback) { Active.LoadScores(leaderboardID, callback); }
        public static void ShowAchievementsUI() { Active.ShowAchievementsUI(); }
        public static void ShowLeaderboardUI() { Active.ShowLeaderboardUI(); }
        internal static void Reset() { s_active = null; }
    }
}
