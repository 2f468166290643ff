// Stand-in for the sign-in and rankings platform behind UnityEngine.Social: the local player signs
// in at once; scores and achievement progress are kept in memory for the run; the platform's UIs
// print what is kept.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface IUserProfile
    {
        string userName { get; }
        string id { get; }
    }

    public interface ILocalUser : IUserProfile
    {
        void Authenticate(Action<bool> callback);
        void LoadFriends(Action<bool> callback);
        bool authenticated { get; }
        IUserProfile[] friends { get; }
    }

    public interface IScore
    {
        string leaderboardID { get; set; }
        long value { get; set; }
        string userID { get; }
        DateTime date { get; }
        int rank { get; }
    }

    public interface IAchievement
    {
        string id { get; set; }
        double percentCompleted { get; set; }
        bool completed { get; }
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
        void LoadScores(string leaderboardID, Action<IScore[]> callback);
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void LoadAchievements(Action<IAchievement[]> callback);
        void ShowAchievementsUI();
        void ShowLeaderboardUI();
    }

    /// <summary>The in-memory platform of the stand-in.</summary>
    public class LocalPlatform : ISocialPlatform
    {
        class LocalUser : ILocalUser
        {
            public string userName { get { return "Player"; } }
            public string id { get { return "local"; } }
            public bool authenticated { get; set; }
            /// <summary>The stand-in's player has no friends, loaded or not.</summary>
            public IUserProfile[] friends { get { return new IUserProfile[0]; } }

            public void LoadFriends(Action<bool> callback)
            {
                if (callback != null) callback(authenticated);
            }

            public void Authenticate(Action<bool> callback)
            {
                authenticated = true;
                if (callback != null) callback(true);
            }
        }

        class Score : IScore
        {
            public string leaderboardID { get; set; }
            public long value { get; set; }
            public string userID { get; set; }
            public DateTime date { get; set; }
            public int rank { get; set; }
        }

        class Achievement : IAchievement
        {
            public string id { get; set; }
            public double percentCompleted { get; set; }
            public bool completed { get { return percentCompleted >= 100; } }
        }

        readonly LocalUser user = new LocalUser();
        readonly List<Score> scores = new List<Score>();
        readonly List<Achievement> achievements = new List<Achievement>();

        public ILocalUser localUser { get { return user; } }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!user.authenticated)
            {
                if (callback != null) callback(false);
                return;
            }
            scores.Add(new Score { leaderboardID = board, value = score, userID = user.id, date = DateTime.Now });
            if (callback != null) callback(true);
        }

        public void LoadScores(string leaderboardID, Action<IScore[]> callback)
        {
            // Every report stays as its own entry, and ranks follow the order the scores were
            // reported rather than their values, whereas a platform's leaderboard ranks players by
            // score.
            Score[] found = scores.Where(s => s.leaderboardID == leaderboardID).ToArray();
            for (int i = 0; i < found.Length; i++) found[i].rank = i + 1;
            callback(found);
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (!user.authenticated)
            {
                if (callback != null) callback(false);
                return;
            }
            Achievement a = achievements.FirstOrDefault(x => x.id == achievementID);
            if (a == null) achievements.Add(a = new Achievement { id = achievementID });
            a.percentCompleted = Math.Max(a.percentCompleted, progress);
            if (callback != null) callback(true);
        }

        public void LoadAchievements(Action<IAchievement[]> callback) { callback(achievements.ToArray()); }

        public void ShowAchievementsUI()
        {
            Debug.Log("[achievements] " + achievements.Count + " reported");
            foreach (Achievement a in achievements) Debug.Log("[achievements] " + a.id + " " + a.percentCompleted + "%");
        }

        public void ShowLeaderboardUI()
        {
            Debug.Log("[leaderboards] " + scores.Count + " scores");
            foreach (Score s in scores) Debug.Log("[leaderboards] " + s.leaderboardID + " " + s.userID + " " + s.value);
        }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        public static ISocialPlatform Active { get; set; }

        internal static void Reset() { Active = new LocalPlatform(); }

        static Social() { Reset(); }

        public static ILocalUser localUser { get { return Active.localUser; } }
        public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }
        public static void LoadScores(string leaderboardID, Action<IScore[]> callback) { Active.LoadScores(leaderboardID, callback); }
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { Active.ReportProgress(achievementID, progress, callback); }
        public static void LoadAchievements(Action<IAchievement[]> callback) { Active.LoadAchievements(callback); }
        public static void ShowAchievementsUI() { Active.ShowAchievementsUI(); }
        public static void ShowLeaderboardUI() { Active.ShowLeaderboardUI(); }
    }
}
