/*
 * Plays levels through touch commands and checks hits, points, ammo, the hazards in each level and
 * the weapons. AtLevel builds a fresh GameSession through PlayLevel and fails at once unless the
 * gameplay state is current. Shot presses and releases at 640 360 without moving and so fires
 * straight ahead, while a move before the release turns the weapon first. Stats and Machine look
 * up the rules statistics and the state machine through Manager.Get on every use. Results are read
 * either from show output or from those statistics.
 */
using System;
using System.Linq;
using Common.Managers;
using Gameplay;
using Gameplay.Enemies;
using Gameplay.Player;
using Gameplay.Rules;
using States;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class PlayingTests
    {
        /// <summary>A shot straight ahead: touch, aim, release.</summary>
        const string Shot = "down 640 360\nwait 0.5\nup\nwait 0.5\n";
        /// <summary>A shot with the weapon turned down, into the ground before the player.</summary>
        const string GroundShot = "down 640 360\nmove 640 260\nwait 0.5\nup\nwait 0.5\n";

        static StateMachineManager Machine { get { return Manager.Get<StateMachineManager>(); } }
        static Stats Stats { get { return Manager.Get<RulesManager>().stats; } }

        static GameSession AtLevel(int no, int weapon = 1)
        {
            var game = new GameSession().PlayLevel(no, weapon);
            Assert.True(Machine.IsCurrentStateA<GameplayState>());
            return game;
        }

        static string Repeat(string commands, int times)
        {
            return string.Concat(Enumerable.Repeat(commands, times));
        }

        static int Blood()
        {
            // Counts the scene's Blood(Clone) objects, the name Unity gives to an instantiated
            // copy of the Blood prefab.
            return UnityEngine.Object.FindObjectsOfType<Transform>().Count(t => t.name == "Blood(Clone)");
        }

        [Fact]
        public void AShotStraightAheadKillsTheTutorialsDeerAndWins()
        {
            using (var game = AtLevel(1))
            {
                game.Run("down 640 360\nwait 1\nup\nwait 1");
                string hud = game.Show();
                // One arrow of the five has been spent, as the x5 count after a restart in
                // PauseReturnsRestartsAndQuits shows.
                Assert.Contains("arrowsText x4", hud);
                Assert.Contains("killsText 1 / 1", hud);
                Assert.True(GameSession.Find<Enemy>().isDead);
                // The success screen appears only a second after the kill.
                game.Run("wait 1");
                Assert.True(Machine.IsCurrentStateA<SuccessState>());
                game.AssertNoException();
            }
        }

        [Fact]
        public void TheHeadGivesMorePointsThanTheBody()
        {
            using (var game = AtLevel(4))
            {
                string body = game.Run(Shot + "show");
                // The second deer's head is 12° right and a little up, less the wind's drift: 84 px
                // for four frames turn the weapon 84 / 30 degrees a frame.
                string head = game.Run("wait 1\ndown 640 360\nmove 724 366\nwait 0.1\nmove 640 360\nwait 0.4\nup\nwait 0.5\nshow");
                // The body shot gives 86 points toward the level's 150. The head shot then gives
                // 100, which makes 86 + 100 = 186 and so passes the goal.
                Assert.Contains("hitPoints 86", body);
                Assert.Contains("pointsText 86 / 150", body);
                Assert.Contains("hitPoints 100", head);
                Assert.Contains("pointsText 186 / 150", head);
                game.AssertNoException();
            }
        }

        [Fact]
        public void KillingTheAlbinoLoses()
        {
            using (var game = AtLevel(6))
            {
                game.Run(Shot);
                // The albino ahead is killed: the forbidden kill is flagged, no points are added,
                // and the loss follows two seconds later.
                Assert.True(Stats.killedForbiddenTarget);
                Assert.Equal(0, Stats.points);
                game.Run("wait 2");
                Assert.True(Machine.IsCurrentStateA<FailureState>());
                Assert.Contains("你击中了小可爱", game.Show());
            }
        }

        [Fact]
        public void TheBearReachingThePlayerKillsHimOnce()
        {
            using (var game = AtLevel(7))
            {
                // It runs 28 m at 3 m/s and stays in reach.
                game.Run("wait 9");
                // hp has reached 0 and the death overlay is showing, but the failure reason only
                // appears two more seconds later.
                Assert.Equal(0, Stats.hp);
                Assert.Contains("deathGameObject", game.Show());
                game.Run("wait 2");
                Assert.Contains("你阵亡了", game.Show());
                game.AssertNoException();
            }
        }

        [Fact]
        public void FiveMissesRunOutOfAmmo()
        {
            using (var game = AtLevel(3))
            {
                // Five straight shots with none scoring leave the player out of ammo, and two
                // seconds later the failure screen shows the ammo reason.
                game.Run(Repeat(Shot, 5) + "wait 2");
                Assert.True(Machine.IsCurrentStateA<FailureState>());
                Assert.Contains("子弹已用尽", game.Show());
            }
        }

        [Fact]
        public void PauseReturnsRestartsAndQuits()
        {
            using (var game = AtLevel(1))
            {
                game.Run("click pauseButton");
                Assert.True(Machine.IsCurrentStateA<PauseState>());
                // Pausing freezes play at a timeScale of 0, and returnButton restores it to 1.
                Assert.Equal(0, Time.timeScale);
                game.Run("click returnButton");
                Assert.True(Machine.IsCurrentStateA<GameplayState>());
                Assert.Equal(1, Time.timeScale);

                // A ground shot spends an arrow; restarting from the pause menu then brings the
                // count back to five.
                game.Run(GroundShot + "click pauseButton\nclick restartButton\nwait 2\nclick startButton\nwait 1");
                Assert.Contains("arrowsText x5", game.Show());

                // Quitting from the pause menu leads to the level map.
                game.Run("click pauseButton\nclick quitButton");
                Assert.True(Machine.IsCurrentStateA<ChooseLevelState>());
                game.AssertNoException();
            }
        }

        [Fact]
        public void TheSensitivitySliderSetsTheRotationSpeed()
        {
            using (var game = AtLevel(1))
            {
                game.Run("click pauseButton\nslide sensitivitySlider 10");
                // The slider's value goes straight into rotationSpeed, and at 10 its label reads
                // 50%.
                Assert.Equal(10, MonoBehaviourSingleton<GlobalConfig>.get.rotationSpeed);
                Assert.Contains("50%", game.Show());
            }
        }

        [Fact]
        public void AKillWithTheLastShotWinsThoughTheAmmoIsOut()
        {
            using (var game = AtLevel(1))
            {
                // Four ground shots spend four of the five arrows, and no lose reason is reported
                // yet.
                game.Run(Repeat(GroundShot, 4) + "wait 2");
                Assert.Equal("", Manager.Get<RulesManager>().GetLoseDescription());
                game.Run(Shot);
                // The fifth arrow kills the deer, and the ammo rule now reports its reason; even
                // so, the success state follows, so the kill decides the outcome.
                Assert.Equal("OUT OF AMMO", Manager.Get<RulesManager>().GetLoseDescription());
                game.Run("wait 2");
                Assert.True(Machine.IsCurrentStateA<SuccessState>());
            }
        }

        [Fact]
        public void ADeadAnimalGivesNoPointsButBleeds()
        {
            using (var game = AtLevel(4))
            {
                game.Run(Shot);
                // The first shot hits the first deer's body for 86 points. A second shot along the
                // same line adds nothing but leaves one more blood object.
                Assert.Equal(86, Stats.points);
                int blood = Blood();
                game.Run(Shot);
                Assert.Equal(86, Stats.points);
                Assert.Equal(blood + 1, Blood());
            }
        }

        [Fact]
        public void TheColtAndTheShotgunReloadAfterSixShots()
        {
            // Weapons 1 and 4 each get their own session, and PlayLevel unlocks and equips weapon
            // 4 in the shop.
            foreach (int weapon in new[] { 1, 4 })
            {
                using (var game = AtLevel(2, weapon))
                {
                    // The models in goActiveOnlyInGameplay are indexed by weapon number minus one.
                    GameObject model = GameSession.Find<Player>().goActiveOnlyInGameplay[weapon - 1];
                    // Weapon 1 reloads through a legacy Animation, while weapon 4 reloads through
                    // an Animator state named reload.
                    Func<bool> reloading = () => weapon == 1
                        ? model.GetComponent<Animation>().isPlaying
                        : model.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("reload");
                    // Five shots leave the weapon not reloading; the sixth starts the reload.
                    game.Run(Repeat(Shot, 5));
                    Assert.False(reloading());
                    game.Run(Shot);
                    Assert.True(reloading());
                    game.AssertNoException();
                }
            }
        }

        [Fact]
        public void AnUnknownKindOfAnimalCantBeSpawned()
        {
            // The session is used only to boot the game.
            using (new GameSession().AtTitle())
            {
                var config = new EnemiesSpawnConfiguration { kind = "Unicorn" };
                // Assert.Throws requires the exception to be exactly of type Exception, not a
                // subclass, and its message must name the unknown kind.
                Exception e = Assert.Throws<Exception>(() => config.AssertProperlyConfigurated());
                Assert.Contains("Unicorn", e.Message);
            }
        }
    }
}
