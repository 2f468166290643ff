/*
 * Follows the screens outside play: start-up, the title and map, the development-only ad test
 * button, the back key with and without a rating prompt, the two outcomes of the rating, the rules
 * of the state stack, and the broadcast of game events. Screens are judged by the state machine's
 * current state and by what show prints, with buttons clicked by name. A click on a button that is
 * missing or inactive prints a message instead of failing. In the rating tests, the title is held
 * for 310 seconds before the back key so that a rating is due.
 */
using Common.Managers;
using Common.Managers.States;
using Common.Utils.GameEvents;
using States;
using Xunit;

namespace Game.Tests
{
    public class ScreensTests
    {
        [Fact]
        public void StartUpReachesTheTitle()
        {
            using (var game = new GameSession())
            {
                game.Run("wait 2");
                string screen = game.Show();
                Assert.Contains("TitleStateConnector", screen);
                Assert.Contains("startButton [button]", screen);
                Assert.Contains("开始", screen);
                Assert.True(Manager.Get<StateMachineManager>().IsCurrentStateA<TitleState>());
                game.AssertNoException();
            }
        }

        [Fact]
        public void TitleStartReachesTheLevelMapAndReturnComesBack()
        {
            using (var game = new GameSession().AtTitle())
            {
                string log = game.Run("click startButton");
                // Leaving the title asks for an interstitial named after the state being left.
                Assert.Contains("[AdUtils] loadInterstitialAdBetweenScreens TitleState", log);
                Assert.Contains("选择关卡", game.Show());
                game.Run("click returnButton");
                Assert.True(Manager.Get<StateMachineManager>().IsCurrentStateA<TitleState>());
                game.AssertNoException();
            }
        }

        [Fact]
        public void OnlyADevelopmentBuildOffersTheAdTestSuite()
        {
            using (var game = new GameSession().AtTitle())
            {
                // Without UNITY_DEVELOPMENT_BUILD the button is absent; once the variable is set,
                // a restart is needed so that boot reads it.
                Assert.Contains("no active button named adTestsButton", game.Run("click adTestsButton"));
                System.Environment.SetEnvironmentVariable("UNITY_DEVELOPMENT_BUILD", "1");
                try
                {
                    game.Restart();
                    Assert.Contains("[Heyzap] mediation test suite", game.Run("wait 1\nclick adTestsButton"));
                }
                finally
                {
                    // Cleared in finally so that later tests, which run one at a time, boot as a
                    // non-development build even if an assert above fails.
                    System.Environment.SetEnvironmentVariable("UNITY_DEVELOPMENT_BUILD", null);
                }
            }
        }

        [Fact]
        public void BackKeyQuitsThroughThePluginWhenNoRatingIsDue()
        {
            using (var game = new GameSession().AtTitle())
            {
                // With no rating due, the back key quits through AdUtils.quitGame and the run
                // ends.
                string log = game.Run("key Escape");
                Assert.Contains("[AdUtils] quitGame", log);
                Assert.Contains("[quit]", log);
                Assert.True(game.Ended);
            }
        }

        [Fact]
        public void BackKeyAsksForARatingOnceOneIsDueAndThreeStarsHeldLeadToFeedback()
        {
            using (var game = new GameSession().AtTitle())
            {
                // A second back while the prompt is up brings no second prompt.
                string log = game.Run("wait 310\nkey Escape\nkey Escape");
                // Exactly one window slide-in across both presses, and the game keeps running on
                // the rating screen.
                Assert.Single(System.Text.RegularExpressions.Regex.Matches(log, "WINDOW_SLIDE_IN"));
                Assert.False(game.Ended);
                Assert.True(Manager.Get<StateMachineManager>().IsCurrentStateA<RateUsState>());
                // Star 0 is at 540 on the screen: 90 px to its right gives three stars, however long
                // the pointer is held there.
                game.Run("down 540 360\nmove 630 360\nwait 1\nup\nclick applyButton");
                Assert.True(Manager.Get<StateMachineManager>().IsCurrentStateA<FeedbackState>());
                // Returning from the feedback screen leads back to the rating prompt, and sending
                // feedback from there quits the game.
                game.Run("click returnButton");
                Assert.True(Manager.Get<StateMachineManager>().IsCurrentStateA<RateUsState>());
                game.Run("click applyButton\ntype feedbackInputField too hard\nclick sendButton");
                Assert.True(game.Ended);
                Assert.Contains("[quit]", game.Log);
            }
        }

        [Fact]
        public void FiveStarsOpenTheStoreAndTheRatingIsNotAskedAgain()
        {
            using (var game = new GameSession().AtTitle())
            {
                // Dragging 160 px to the right of star 0 gives five stars, and applying them opens
                // the store page and ends the game.
                game.Run("wait 310\nkey Escape\ndown 540 360\nmove 700 360\nup\nclick applyButton");
                Assert.Contains("[open] market://details?id=", game.Log);
                Assert.True(game.Ended);
                game.Restart();
                // In the next run, the back key quits at once with no prompt, because the rating
                // choice is kept across runs.
                game.Run("wait 1\nkey Escape");
                Assert.True(game.Ended);
                Assert.False(Manager.Get<StateMachineManager>().IsCurrentStateA<RateUsState>());
            }
        }

        [Fact]
        public void StackRules()
        {
            using (var game = new GameSession().AtTitle())
            {
                var machine = Manager.Get<StateMachineManager>();
                // The pushed shop covers the title, so the title's startButton cannot be clicked
                // until the shop is popped.
                machine.PushState<ShopState>(new ShopStateStartParameter { showReturnButton = true });
                game.Run("wait 0.1");
                Assert.Contains("no active button named startButton", game.Run("click startButton"));
                machine.PopState();
                Assert.True(machine.IsCurrentStateA<TitleState>());
                game.Run("click startButton");
                Assert.True(machine.IsCurrentStateA<ChooseLevelState>());

                // SetState leaves the title as the only state, so popping it leaves no current
                // state.
                machine.SetState<TitleState>();
                Assert.True(machine.IsCurrentStateA<TitleState>());
                machine.PopState();
                Assert.Null(machine.currentState);

                machine.SetState<TitleState>();
                machine.PushState<ShopState>(new ShopStateStartParameter());
                // GameplayState is not on the stack, so PopStatesUntil pops every state and leaves
                // none current.
                machine.PopStatesUntil<GameplayState>();
                Assert.Null(machine.currentState);
            }
        }

        /// <summary>
        /// An event type local to this class, used only to prove that the same instance reaches
        /// every listener.
        /// </summary>
        class Shot : GameEvent
        {
        }

        [Fact]
        public void GameEventsReachEachListener()
        {
            var ev = new Shot();
            GameEvent first = null, second = null;
            GameEventsManager.OnGameEvent a = e => first = e;
            GameEventsManager.OnGameEvent b = e => second = e;
            GameEventsManager.listeners += a;
            GameEventsManager.listeners += b;
            GameEventsManager.Propagate(ev);
            // The listeners are removed from the static delegate before asserting, so a failed
            // assert cannot leave them attached for later tests.
            GameEventsManager.listeners -= a;
            GameEventsManager.listeners -= b;
            Assert.Same(ev, first);
            Assert.Same(ev, second);
        }
    }
}
