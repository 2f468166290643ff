/*
 * Drives the level map, the screens before play and the win and loss paths through GameSession,
 * judging each step by the state machine's current state and by what show prints. Most tests mark
 * earlier levels finished by writing LevelState_ keys into PlayerPrefs and then restarting, so the
 * game reads them as it boots. A restart keeps the session's PlayerPrefs folder, so whatever one
 * run saves, such as a skip or a best time, is what the next run starts from. Machine looks the
 * state machine up through Manager.Get on every use instead of holding it.
 */
using System.Linq;
using Common.Managers;
using Gameplay;
using Gameplay.Rules;
using States;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class LevelsTests
    {
        static StateMachineManager Machine { get { return Manager.Get<StateMachineManager>(); } }

        [Fact]
        public void TheMapShowsFinishedPlayableAndBlockedLevels()
        {
            using (var game = new GameSession().AtTitle())
            {
                // Written after the title is reached and with no restart, which is enough here
                // because the map reads level states only when startButton opens it.
                PlayerPrefs.SetInt("LevelState_1", 0);
                game.Run("click startButton");
                // Each cell of levelsGrid is reduced to the name of its first active child. With
                // only level 1 finished, the expected list is one finished cell, one playable cell
                // and five blocked ones, under the names 1, 2 and 3.
                var entries = GameObject.Find("levelsGrid").transform.Cast<Transform>()
                    .Select(level => level.Cast<Transform>().First(child => child.gameObject.activeSelf).name).ToList();
                Assert.Equal(new[] { "1", "2", "3", "3", "3", "3", "3" }, entries);
                // Back on the map ends the run outright rather than returning to the title.
                game.Run("key Escape");
                Assert.True(game.Ended);
            }
        }

        [Fact]
        public void TheTutorialAndTheRulesAreShownOverFrozenPlay()
        {
            using (var game = new GameSession().AtTitle())
            {
                game.Run("click startButton\nclick 2\nclick playButton\nwait 1");
                // With no level finished, the same clicks open the tutorial, and play stays frozen
                // at a timeScale of 0 until startButton resumes it at 1.
                Assert.True(Machine.IsCurrentStateA<TutorialState>());
                Assert.Equal(0, Time.timeScale);
                game.Run("click startButton");
                Assert.True(Machine.IsCurrentStateA<GameplayState>());
                Assert.Equal(1, Time.timeScale);

                // With level 1 finished and the session restarted so that boot reads it, the same
                // path opens the rules screen instead of the tutorial.
                PlayerPrefs.SetInt("LevelState_1", 0);
                game.Restart();
                game.Run("wait 1\nclick startButton\nclick 2\nclick playButton\nwait 1");
                Assert.True(Machine.IsCurrentStateA<DisplayRulesState>());
                Assert.Contains("你有20秒的时间", game.Show());
                game.Run("click startButton");
                Assert.True(Machine.IsCurrentStateA<GameplayState>());
                game.AssertNoException();
            }
        }

        [Fact]
        public void RunningOutOfTimeLosesWithItsReason()
        {
            // PlayLevel(2) finishes level 1 first, so this run opens on the rules screen and then
            // plays level 2.
            using (var game = new GameSession().PlayLevel(2))
            {
                // Twenty-three seconds outlast the twenty-second limit given in the level's rules
                // text, and the failure sound is printed as the loss happens.
                Assert.Contains("[audio] LEVEL_FAILURE", game.Run("wait 23"));
                Assert.True(Machine.IsCurrentStateA<FailureState>());
                Assert.Contains("时间用尽", game.Show());
                // Restarting from the failure screen goes back through the rules screen, not
                // straight into play.
                game.Run("click restartButton\nwait 1");
                Assert.True(Machine.IsCurrentStateA<DisplayRulesState>());
                // A second timed loss shows that backToMapButton on the failure screen leads to
                // the level map.
                game.Run("click startButton\nwait 23\nclick backToMapButton");
                Assert.True(Machine.IsCurrentStateA<ChooseLevelState>());
            }
        }

        [Fact]
        public void ALevelCanBeSkippedOnceADay()
        {
            using (var game = new GameSession().PlayLevel(2))
            {
                // Skipping from the failure screen moves lastPlayedLevelNo on to 3, marks level 2
                // SKIPPED and makes level 3 available.
                game.Run("wait 23\nclick skipButton\nclick okButton\nwait 1");
                var levels = Manager.Get<LevelsManager>();
                Assert.Equal(3, levels.lastPlayedLevelNo);
                Assert.Equal(LevelsManager.LevelState.SKIPPED, levels.GetStateFor(levels.GetConfigWithNo(2)));
                Assert.Equal(LevelsManager.LevelState.AVAIBLE, levels.GetStateFor(levels.GetConfigWithNo(3)));

                // The restart keeps the same PlayerPrefs, so when level 2 is lost again in the new
                // run the failure screen no longer offers skipButton.
                game.Restart();
                game.Run("wait 1\nclick startButton\nclick 1 2\nclick playButton\nwait 1\nclick startButton\nwait 23");
                Assert.True(Machine.IsCurrentStateA<FailureState>());
                Assert.DoesNotContain("skipButton", game.Show());
            }
        }

        [Fact]
        public void SurvivingWinsAndNextGoesThroughTheShopToTheNextLevel()
        {
            using (var game = new GameSession().PlayLevel(3))
            {
                // Level 3's only win rule is a winning OutOfTimeRule, as
                // AWinningTimeRuleReadsAsSurvive checks, so sixteen seconds without a shot are
                // enough to win.
                game.Run("wait 16");
                Assert.True(Machine.IsCurrentStateA<SuccessState>());
                // The model asks for an ad before level 4: the waterfall's interstitial, a second later.
                Assert.DoesNotContain("interstitial shown", game.Log);
                Assert.Contains("[Heyzap] interstitial shown: Success", game.Run("wait 1"));
                // The level is already recorded as FINISHED while the success screen is showing,
                // before the player has pressed anything.
                Assert.Equal(LevelsManager.LevelState.FINISHED, Manager.Get<LevelsManager>().GetStateFor(Manager.Get<LevelsManager>().GetConfigWithNo(3)));
                // Next goes to the shop first, and only the shop's playButton moves on to level
                // 4's rules screen.
                game.Run("click nextLevelButton");
                Assert.True(Machine.IsCurrentStateA<ShopState>());
                game.Run("click playButton\nwait 1");
                Assert.True(Machine.IsCurrentStateA<DisplayRulesState>());
                Assert.Equal(4, Manager.Get<LevelsManager>().lastPlayedLevelNo);
            }
        }

        [Fact]
        public void ARankingLevelsBestTimeIsKeptAndShown()
        {
            using (var game = new GameSession())
            {
                // Levels 1 to 4 are finished so that level 5, the ranking level, can be reached
                // from the map.
                for (int i = 1; i < 5; i++)
                {
                    PlayerPrefs.SetInt("LevelState_" + i, 0);
                }
                game.Restart();
                game.Run("wait 1\nclick startButton\nclick 2\nclick playButton");
                Assert.True(Machine.IsCurrentStateA<StartLevelState>());
                // Three seconds of play, the arrow's flight, and the wait before the success screen.
                game.Run("click playButton\nwait 1\nclick startButton\nwait 3");
                Assert.Contains("00:05", game.WinWithAHeadShot());
                // A slower second win keeps the first time.
                game.Run("click restartButton\nwait 1\nclick startButton\nwait 6");
                Assert.Contains("00:08", game.WinWithAHeadShot());
                // The stored best is a float between 4 and 5 seconds, even though the first win
                // showed 00:05; the slower win at 00:08 left it unchanged.
                Assert.InRange(PlayerPrefs.GetFloat("LEADERBOARD_ID_LEVEL_5"), 4f, 5f);

                game.Restart();
                game.Run("wait 1\nclick startButton\nclick 1 5\nclick playButton");
                // After a restart, the map reads that same stored value and shows it as 00:04.
                Assert.Contains("Score 00:04", game.Show());
            }
        }

        [Fact]
        public void AWinningTimeRuleReadsAsSurvive()
        {
            using (var game = new GameSession().AtTitle())
            {
                var levels = Manager.Get<LevelsManager>();
                // Single throws unless there is exactly one rule, and the cast throws unless that
                // rule is an OutOfTimeRule. The one class serves both as level 2's time limit and
                // as level 3's survival goal, and only the flag tells the two uses apart.
                var survive = (OutOfTimeRule)levels.GetConfigWithNo(3).GetWinRules().Single();
                Assert.True(survive.hackyWayToDetermineIfItsWinningRule);
                var limit = (OutOfTimeRule)levels.GetConfigWithNo(2).GetLoseRules().Single();
                Assert.False(limit.hackyWayToDetermineIfItsWinningRule);
            }
        }

        [Fact]
        public void NextAfterTheLastLevelGoesToTheMap()
        {
            using (var game = new GameSession().AtTitle())
            {
                var levels = Manager.Get<LevelsManager>();
                var rules = Manager.Get<RulesManager>();
                // Empty rule lists are enough to give the rules manager a stats object to hand to
                // the success screen.
                rules.InitializeWithRules(new System.Collections.Generic.List<Rule>(), new System.Collections.Generic.List<Rule>());
                // Jumps straight to the success screen of the last entry in levels, without
                // playing it.
                Machine.SetState<SuccessState>(new SuccessStateStartParameter { levelConfig = levels.levels.Last(), stats = rules.stats });
                game.Run("click nextLevelButton\nclick playButton");
                // With no level after the last one, next and then play end on the map instead of a
                // rules screen.
                Assert.True(Machine.IsCurrentStateA<ChooseLevelState>());
            }
        }
    }
}
