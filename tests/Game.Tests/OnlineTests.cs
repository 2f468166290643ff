/*
 * Checks the game's traffic with a stats server and its leaderboard and achievement calls.
 * StatsListener starts an HttpListener on a loopback port and points STATS_SERVER_URL at it before
 * the GameSession is created, so requests posted during boot are caught. Each request is recorded
 * as its path, a space and its URL-decoded form body. Achievements and scores are read through
 * callbacks that these tests expect to run before the loading call returns. Tests that need no
 * server run without one.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Common.Managers;
using Gameplay;
using Gameplay.Enemies;
using Gameplay.Rules;
using States;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class OnlineTests
    {
        /// <summary>A stats server on a free port of 127.0.0.1 that STATS_SERVER_URL names until disposed.</summary>
        sealed class StatsListener : IDisposable
        {
            readonly HttpListener http = new HttpListener();
            /// <summary>
            /// The previous value, null when the variable was unset, is put back on Dispose.
            /// </summary>
            readonly string before = Environment.GetEnvironmentVariable("STATS_SERVER_URL");
            /// <summary>
            /// The worker thread adds entries under a lock on this list.
            /// </summary>
            public readonly List<string> requests = new List<string>();

            public StatsListener()
            {
                // Binding port 0 lets the system choose a free port; the probe is then stopped so
                // that HttpListener can take the same port.
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                string url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
                probe.Stop();
                http.Prefixes.Add(url);
                http.Start();
                Environment.SetEnvironmentVariable("STATS_SERVER_URL", url);
                // A background thread does not keep the test process alive. The loop ends when
                // Close makes GetContext throw, and the empty catch swallows that exception.
                new Thread(() =>
                {
                    try
                    {
                        while (true)
                        {
                            var context = http.GetContext();
                            string form = new StreamReader(context.Request.InputStream).ReadToEnd();
                            lock (requests) requests.Add(context.Request.Url.AbsolutePath + " " + WebUtility.UrlDecode(form));
                            // Closing the response sends it with no body and the default status.
                            context.Response.Close();
                        }
                    }
                    catch (Exception) { }
                }) { IsBackground = true }.Start();
            }

            /// <summary>
            /// Kept apart from Dispose so that a test can stop the server while STATS_SERVER_URL
            /// still names it.
            /// </summary>
            public void Stop() { http.Close(); }

            public void Dispose()
            {
                Stop();
                Environment.SetEnvironmentVariable("STATS_SERVER_URL", before);
            }
        }

        [Fact]
        public void RegistrationOnceThenLoginAtEveryStart()
        {
            // The server comes first so that the game's boot already sees its URL.
            using (var server = new StatsListener())
            using (var game = new GameSession().AtTitle())
            {
                game.Restart();
                game.Run("wait 1");
                // The crosspromoShown posts are filtered out so that only the start-up sequence is
                // compared: the first run registers and logs in, and the restarted run only logs
                // in.
                var starts = server.requests.Select(r => r.Split(' ')[0]).Where(p => p != "/stats/crosspromoShown");
                Assert.Equal(new[] { "/stats/registration", "/stats/login", "/stats/login" }, starts);
            }
        }

        [Fact]
        public void FeedbackIsPostedWithTheCommonFields()
        {
            using (var server = new StatsListener())
            using (var game = new GameSession().AtTitle())
            {
                // Pushes the feedback screen directly, with an onDone that does nothing.
                Manager.Get<StateMachineManager>().PushState<FeedbackState>(new FeedbackStateStartParameter { onDone = delegate { } });
                game.Run("type feedbackInputField too hard\nclick sendButton");
                // The pattern fixes the order of the fields and accepts any non-empty playerId.
                Assert.Matches("^/stats/feedback platform=android&gamename=hunting&playerId=.+&feedback=too hard$", server.requests.Last());
            }
        }

        [Fact]
        public void ARankingWinsTimeIsReadBackAsThePlayersAndTheBest()
        {
            using (var game = new GameSession().AtTitle())
            {
                var levels = Manager.Get<LevelsManager>();
                // The best of three times, 10 s, is neither the first nor the last reported.
                foreach (float remaining in new[] { 48f, 50f, 49f })
                {
                    // Each finish reports maxTime minus remainingTime as the level time: 12, 10
                    // and 11 seconds. The scores read back below are 10000 for that 10 s time.
                    levels.FinishedLevel(levels.GetConfigWithNo(5), new Stats { maxTime = 60, remainingTime = remaining });
                }
                var social = Manager.Get<SocialPlatformManager>().social;
                long mine = 0, best = 0;
                string id = "LEADERBOARD_ID_LEVEL_5";
                // Both callbacks have to run before these calls return; otherwise mine and best
                // stay 0 and the asserts fail.
                social.LoadPlayerScore(id, score => mine = score.value);
                social.LoadBestScore(id, score => best = score.value);
                Assert.True(social.isLoggedIn);
                Assert.Equal(10000, mine);
                Assert.Equal(10000, best);
            }
        }

        static string[] Unlocked()
        {
            // Stays null if LoadAchievements does not call back before it returns.
            string[] ids = null;
            Social.LoadAchievements(list => ids = list.Where(a => a.completed).Select(a => a.id).ToArray());
            return ids;
        }

        [Fact]
        public void AchievementsAreEarnedThroughPlay()
        {
            // The last level, the others finished: the bear.
            using (var game = new GameSession().PlayLevel(7))
            {
                game.Run("down 640 360\nmove 640 260\nwait 0.5\nup\nwait 0.5");
                // A shot into the ground unlocks facepalm and nothing else, since Assert.Equal
                // compares the whole array.
                Assert.Equal(new[] { GooglePlayGamesConstants.achievement_facepalm }, Unlocked());
                // Eleven more seconds of standing still in the bear level unlock heart_attack.
                game.Run("wait 11");
                Assert.Contains(GooglePlayGamesConstants.achievement_heart_attack, Unlocked());
                // Restarting the level unlocks thank_you_please_come_again.
                game.Run("click restartButton\nwait 1\nclick startButton");
                Assert.Contains(GooglePlayGamesConstants.achievement_thank_you_please_come_again, Unlocked());
                game.WinWithAHeadShot();
                // The full list, in the order LoadAchievements returns it: the winning head shot
                // adds bulls_eye, rookie_balboa and half_man_half_game.
                Assert.Equal(new[]
                {
                    GooglePlayGamesConstants.achievement_facepalm, GooglePlayGamesConstants.achievement_heart_attack,
                    GooglePlayGamesConstants.achievement_thank_you_please_come_again, GooglePlayGamesConstants.achievement_bulls_eye,
                    GooglePlayGamesConstants.achievement_rookie_balboa, GooglePlayGamesConstants.achievement_half_man_half_game
                }, Unlocked());
            }
        }

        [Fact]
        public void FiveHitsInARowAreRewardedAndAMissBreaksTheRow()
        {
            using (var game = new GameSession().AtTitle())
            {
                var achievements = Manager.Get<AchievementsManager>();
                // A hit one point short of Enemy.MAX_POINTS still counts toward the row.
                for (int i = 0; i < 4; i++) achievements.NotifyHit(Enemy.MAX_POINTS - 1);
                achievements.NotifyMiss();
                // Because the miss reset the row, four more hits are not enough, and only the
                // fifth since the miss unlocks the achievement.
                for (int i = 0; i < 4; i++) achievements.NotifyHit(Enemy.MAX_POINTS - 1);
                Assert.DoesNotContain(GooglePlayGamesConstants.achievement_legolas_is_that_you, Unlocked());
                achievements.NotifyHit(Enemy.MAX_POINTS - 1);
                Assert.Contains(GooglePlayGamesConstants.achievement_legolas_is_that_you, Unlocked());
            }
        }

        [Fact]
        public void PostsToAStoppedServerLeaveTheGameRunning()
        {
            using (var server = new StatsListener())
            using (var game = new GameSession())
            {
                // Once the server is stopped, the URL still names it, so every post the game makes
                // from here on fails to connect.
                server.Stop();
                // The game stays on the title after printing the open request, and the log
                // contains no exception.
                Assert.Contains("[open]", game.Run("wait 1\nclick seeOtherGamesButton\nwait 1"));
                Assert.True(Manager.Get<StateMachineManager>().IsCurrentStateA<TitleState>());
                Assert.False(game.Ended);
                game.AssertNoException();
            }
        }
    }
}
