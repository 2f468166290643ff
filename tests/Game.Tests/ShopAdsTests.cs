/*
 * Drives a GameSession through scripted commands to check ad-unlocked shop weapons, the ad-removal
 * switch and the level-based ad rule. Scenarios start at the title screen and then assert on
 * button labels, GlobalConfig values, PlayerPrefs, the text Run returns and the session Log. The
 * watched-ad count is kept in PlayerPrefs under NumberOfWatchedAds, so setting it before the shop
 * opens decides how far each weapon is unlocked.
 */
using Common.Managers;
using Gameplay;
using States;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using AdPlugin = com.garbenix.utils.AdUtils;

namespace Game.Tests
{
    public class ShopAdsTests
    {
        static StateMachineManager Machine { get { return Manager.Get<StateMachineManager>(); } }

        /// <summary>
        /// Finds the button object by name and returns the text of the first Text component on it
        /// or its children.
        /// </summary>
        static string Label(string button)
        {
            return GameObject.Find(button).GetComponentInChildren<Text>().text;
        }

        /// <summary>The shop over level 1, opened from the level map.</summary>
        static GameSession AtShop(int watchedAds = 0)
        {
            var game = new GameSession().AtTitle();
            // The count is written after the title screen is up but before the clicks that reach
            // the shop, so it is in place when the shop opens.
            PlayerPrefs.SetInt("NumberOfWatchedAds", watchedAds);
            game.Run("click startButton\nclick 2");
            return game;
        }

        [Fact]
        public void ThreeVideosUnlockTheCrossbow()
        {
            using (var game = AtShop())
            {
                // Starting from 0, two clicks on the locked weapon each watch one ad, leaving 1 of
                // its 3 required; the third click unlocks it, and the next weapon's counter starts
                // at 3.
                game.Run("click weaponButton[1]\nclick weaponButton[1]");
                Assert.Equal("未解锁", Label("weaponButton[1]"));
                Assert.Equal("观看 1 次视频广告解锁", Label("watchAdsButton[1]"));
                game.Run("click weaponButton[1]");
                Assert.Equal("装备", Label("weaponButton[1]"));
                Assert.Equal("观看 3 次视频广告解锁", Label("watchAdsButton[2]"));
                game.AssertNoException();
            }
        }

        [Fact]
        public void EquippingSetsTheWeaponAndTheSuccessScreensShopEquipsItAgain()
        {
            using (var game = AtShop(3))
            {
                game.Run("click weaponButton[1]");
                var config = MonoBehaviourSingleton<GlobalConfig>.get;
                Assert.Equal(2, config.WeaponLevel);
                Assert.Equal(100, config.arrowShootPower);
                // The shake curve is sampled at one point and compared to three decimal places.
                Assert.Equal(0.75f, config.weaponShakeFactorByTime.Evaluate(7.98f), 3);
                Assert.Equal("已装备", Label("weaponButton[1]"));
                Assert.Contains("loadInterstitialAdBetweenScreens ShopState", game.Run("click playButton"));

                // After the restart WeaponLevel is back to 1 while the watched count is not reset
                // here, so pushing ShopState with autoEquipWeap is what raises it to 2 again.
                game.Restart();
                game.Run("wait 1");
                Assert.Equal(1, MonoBehaviourSingleton<GlobalConfig>.get.WeaponLevel);
                Machine.PushState<ShopState>(new ShopStateStartParameter { autoEquipWeap = true });
                Assert.Equal(2, MonoBehaviourSingleton<GlobalConfig>.get.WeaponLevel);
            }
        }

        [Fact]
        public void AnAdErrorLeavesTheWeaponLocked()
        {
            using (var game = AtShop())
            {
                // With this flag the ad request fails, so the click reports no fill and neither
                // the count nor the required total changes.
                AdPlugin.noFillForTests = true;
                Assert.Contains("no fill", game.Run("click weaponButton[1]"));
                Assert.Equal(0, PlayerPrefs.GetInt("NumberOfWatchedAds"));
                Assert.Equal("观看 3 次视频广告解锁", Label("watchAdsButton[1]"));
            }
        }

        [Fact]
        public void RemovedAdsHideWeapons2To4TheSkipAndTheInterstitials()
        {
            using (var game = new GameSession().AtTitle())
            {
                AdPlugin.removeAdForTests = true;
                PlayerPrefs.SetInt("LevelState_1", 0);
                game.Run("click startButton\nclick 2\nwait 0.1");
                string shop = game.Show();
                Assert.Contains("柯尔特", shop);
                Assert.DoesNotMatch("十字弓|来复枪|散弹枪", shop);

                // Switches straight to the failure screen for level 3 without playing it, with an
                // empty description.
                Machine.SetState<FailureState>(new FailureStateStartParameter
                {
                    levelConfig = Manager.Get<LevelsManager>().GetConfigWithNo(3),
                    loseDescription = ""
                });
                // Failing level 3 with a level finished is where the model asks for an ad.
                game.Run("wait 2");
                Assert.DoesNotContain("skipButton", game.Show());
                // Asking for one prints "loadInterstitialAd..." or "interstitial shown".
                Assert.DoesNotMatch("(?i)interstitial", game.Log);
            }
        }

        [Fact]
        public void LevelBasedAdRequirements()
        {
            var ads = new ModelManager.LevelBasedAdRequirements { minLevelsFinished = 1, firstLevel = 2, everyLevels = 2 };
            // The cases fit the second argument being checked against minLevelsFinished and the
            // third against firstLevel and everyLevels: 0 is under the minimum of 1, 1 is before
            // firstLevel 2, and 5 is off the 2, 4, 6 step; pause is refused even with valid
            // numbers.
            Assert.True(ads.HasToShowAdForContext("success", 1, 2));
            Assert.True(ads.HasToShowAdForContext("failure", 3, 6));
            Assert.False(ads.HasToShowAdForContext("pause", 1, 2));
            Assert.False(ads.HasToShowAdForContext("success", 0, 2));
            Assert.False(ads.HasToShowAdForContext("success", 1, 1));
            Assert.False(ads.HasToShowAdForContext("success", 1, 5));
        }
    }
}
