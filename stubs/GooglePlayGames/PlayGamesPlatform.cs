// Stand-in for Google Play Games plug-in for Unity (GooglePlayGames, GooglePlayGames.BasicApi):
// PlayGamesPlatform with a local user that signs in at once and leaderboards kept in memory.
//
// PlayGamesPlatform is an ISocialPlatform (UnityEngine.SocialPlatforms, from the UnityEngine
// stand-in). The game never calls Activate(), so Social.* goes to the engine stand-in's own local
// platform; PlayGamesPlatform.Instance.LoadScores then answers from what was reported there
// (Social.LoadScores). After Activate() (which makes it Social.Active and starts it afresh), it keeps
// its own user and scores.
// LoadScores answers at once. Its PlayerScore is the best score the local user reported on that
// board, rank 1; with none it is a score of value 0 and rank 0 (never null).
using System;
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        static PlayGamesPlatform s_instance;

        public static PlayGamesPlatform Instance
        {
            get { if (s_instance == null) s_instance = new PlayGamesPlatform(); return s_instance; }
        }

        PlayGamesLocalUser _user;
        readonly Dictionary<string, long> _scores = new Dictionary<string, long>();
        readonly Dictionary<string, double> _achievements = new Dictionary<string, double>();

        PlayGamesPlatform() { _user = new PlayGamesLocalUser(this); }

        public ILocalUser localUser { get { return _user; } }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            bool ok = _user.authenticated && !string.IsNullOrEmpty(board);
            if (ok)
            {
                long old;
                if (!_scores.TryGetValue(board, out old) || score > old) _scores[board] = score;
            }
            if (callback != null) callback(ok);
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            bool ok = _user.authenticated && !string.IsNullOrEmpty(achievementID);
            if (ok) _achievements[achievementID] = progress;
            if (callback != null) callback(ok);
        }

        public void LoadAchievements(Action<IAchievement[]> callback)
        {
            if (callback == null) return;
            callback(_achievements.Select(kv => (IAchievement)new UnityEngine.SocialPlatforms.Impl.Achievement
            {
                id = kv.Key, percentCompleted = kv.Value
            }).ToArray());
        }

        /// <summary>The local user's score on the board (an empty array without one).</summary>
        public void LoadScores(string leaderboardID, Action<IScore[]> callback)
        {
            if (callback == null) return;
            long v;
            if (leaderboardID != null && _scores.TryGetValue(leaderboardID, out v))
                callback(new IScore[] { new PlayGamesScore(leaderboardID, _user.id, v, 1) });
            else
                callback(new IScore[0]);
        }

        /// <summary>The Play Games call the game uses: the player-centred page of a board.</summary>
        public void LoadScores(string leaderboardId, LeaderboardStart start, int rowCount, LeaderboardCollection collection,
            LeaderboardTimeSpan timeSpan, Action<LeaderboardScoreData> callback)
        {
            if (callback == null) return;
            Action<IScore[]> answer = scores =>
            {
                IScore best = scores == null ? null : scores.Where(s => s != null).OrderByDescending(s => s.value).FirstOrDefault();
                var data = new LeaderboardScoreData(leaderboardId, ResponseStatus.Success);
                if (best != null)
                {
                    data.PlayerScore = new PlayGamesScore(leaderboardId, _user.id, best.value, best.rank <= 0 ? 1 : best.rank);
                    data.Scores = new[] { data.PlayerScore };
                    data.ApproximateCount = 1;
                }
                else
                {
                    data.PlayerScore = new PlayGamesScore(leaderboardId, _user.id, 0, 0);
                }
                callback(data);
            };
            if (ReferenceEquals(Social.Active, this)) LoadScores(leaderboardId, answer);
            else Social.LoadScores(leaderboardId, answer);
        }

        public void ShowAchievementsUI() { Debug.Log("GooglePlayGames: ShowAchievementsUI"); }
        public void ShowLeaderboardUI() { Debug.Log("GooglePlayGames: ShowLeaderboardUI"); }
    }

    /// <summary>The signed-in player: authentication always succeeds, at once.</summary>
    public class PlayGamesLocalUser : ILocalUser
    {
        readonly PlayGamesPlatform _platform;

        internal PlayGamesLocalUser(PlayGamesPlatform platform) { _platform = platform; }

        public string userName { get { return "LocalPlayer"; } }
        public string id { get { return "local-player"; } }
        public bool isFriend { get { return false; } }
        public UserState state { get { return UserState.Online; } }
        public Texture2D image { get { return null; } }
        public IUserProfile[] friends { get { return new IUserProfile[0]; } }
        public bool authenticated { get; internal set; }
        public bool underage { get { return false; } }

        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            if (callback != null) callback(true);
        }

        public void Authenticate(Action<bool, string> callback)
        {
            authenticated = true;
            if (callback != null) callback(true, null);
        }

        public void LoadFriends(Action<bool> callback) { if (callback != null) callback(true); }
    }

    public class PlayGamesScore : IScore
    {
        public PlayGamesScore(string leaderboardId, string userId, long value, int rank)
        {
            leaderboardID = leaderboardId;
            userID = userId;
            this.value = value;
            this.rank = rank;
            date = DateTime.Now;
        }

        public string leaderboardID { get; set; }
        public long value { get; set; }
        public DateTime date { get; private set; }
        public string formattedValue { get { return value.ToString(); } }
        public string userID { get; private set; }
        /// <summary>1-based rank; 0 when the player has no score on the board.</summary>
        public int rank { get; private set; }

        public void ReportScore(Action<bool> callback) { PlayGamesPlatform.Instance.ReportScore(value, leaderboardID, callback); }
    }
}

namespace GooglePlayGames.BasicApi
{
    public enum LeaderboardStart { TopScores = 1, PlayerCentered = 2 }
    public enum LeaderboardCollection { Public = 1, Social = 2 }
    public enum LeaderboardTimeSpan { Daily = 1, Weekly = 2, AllTime = 3 }

    public enum ResponseStatus
    {
        Success = 1, SuccessWithStale = 2, LicenseCheckFailed = -1, InternalError = -2,
        NotAuthorized = -3, VersionUpdateRequired = -4, Timeout = -5
    }

    /// <summary>One page of a leaderboard, as LoadScores answers.</summary>
    public class LeaderboardScoreData
    {
        internal LeaderboardScoreData(string leaderboardId, ResponseStatus status)
        {
            Id = leaderboardId;
            Status = status;
            Title = leaderboardId;
            Scores = new IScore[0];
        }

        public ResponseStatus Status { get; internal set; }
        public ulong ApproximateCount { get; internal set; }
        public string Title { get; internal set; }
        public string Id { get; internal set; }
        public IScore PlayerScore { get; internal set; }
        public IScore[] Scores { get; internal set; }
    }
}
