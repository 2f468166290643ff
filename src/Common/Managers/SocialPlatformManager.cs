using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace Common.Managers
{
    /// <summary>
    /// Signs the local player in to the social platform at start, and reads and writes rankings and
    /// achievements there. Rankings hold times, so the lower score is the better.
    /// </summary>
    public class SocialPlatformManager : Manager
    {
        public class SocialPlatform
        {
            public bool isLoggedIn
            {
                get { return Social.localUser.authenticated; }
            }

            public void SignIn()
            {
                Social.localUser.Authenticate(success =>
                {
                    Debug.Log("Signed in to the social platform: " + success);
                    // The friends are known only once loaded, and their best times read from them.
                    if (success)
                    {
                        Social.localUser.LoadFriends(loaded => Debug.Log("Friends loaded: " + loaded));
                    }
                });
            }

            public void LoadPlayerScore(string rankingId, Action<IScore> callback)
            {
                LoadBest(rankingId, score => score.userID == Social.localUser.id, callback);
            }

            public void LoadBestFriendScore(string rankingId, Action<IScore> callback)
            {
                var friends = Social.localUser.friends.Select(f => f.id).ToList();
                LoadBest(rankingId, score => friends.Contains(score.userID), callback);
            }

            public void LoadBestScore(string rankingId, Action<IScore> callback)
            {
                LoadBest(rankingId, score => true, callback);
            }

            /// <summary>
            /// Answers with the lowest matching score, or not at all when none matches.
            /// </summary>
            void LoadBest(string rankingId, Func<IScore, bool> matches, Action<IScore> callback)
            {
                Social.LoadScores(rankingId, scores =>
                {
                    IScore best = scores.Where(matches).OrderBy(s => s.value).FirstOrDefault();
                    if (best != null)
                    {
                        callback(best);
                    }
                });
            }

            public void ReportScore(string rankingId, long score)
            {
                Social.ReportScore(score, rankingId, success => Debug.Log("Score " + score + " reported to " + rankingId + ": " + success));
            }

            public void ReportAchievement(string achievementId)
            {
                Social.ReportProgress(achievementId, 100.0, success => Debug.Log("Achievement " + achievementId + " reported: " + success));
            }

            public void ShowRanking(string rankingId)
            {
                Social.ShowLeaderboardUI();
            }
        }

        public SocialPlatform social = new SocialPlatform();

        void Start()
        {
            social.SignIn();
        }
    }
}
