// Stand-in for the Android ad plugin class com.garbenix.utils.AdUtils, which the game reaches
// through AndroidJavaClass. Ads are "shown" by printing a line. No purchase is ever made:
// getIsRemoveAd answers false unless a test sets removeAdForTests itself.
using UnityEngine;

namespace com.garbenix.utils
{
    public static class AdUtils
    {
        /// <summary>Set only by a test's own call: the player has paid to remove ads.</summary>
        public static bool removeAdForTests;

        /// <summary>Set only by a test's own call: no rewarded video can be had.</summary>
        public static bool noFillForTests;

        static void Say(string line) { Debug.Log("[AdUtils] " + line); }

        public static void loadInterstitialAd() { Say("loadInterstitialAd"); }

        public static void loadInterstitialAdBetweenScreens(string screenName) { Say("loadInterstitialAdBetweenScreens " + screenName); }

        public static void pauseGame() { Say("pauseGame"); }

        public static void startSession() { Say("startSession"); }

        public static void finishSession() { Say("finishSession"); }

        public static bool getIsRemoveAd() { return removeAdForTests; }

        /// <summary>Plays a video, then tells the game's receivers how it went, as UnitySendMessage does.</summary>
        public static void loadRewardVideoAd()
        {
            string result = noFillForTests ? "RewardVideoResultError" : "RewardVideoResultSuccess";
            Say("loadRewardVideoAd: " + (noFillForTests ? "no fill" : "video watched to the end"));
            foreach (string receiver in new[] { "ShopState", "PreRewardedAdState" })
            {
                GameObject go = GameObject.Find(receiver);
                if (go != null) go.SendMessage(result, noFillForTests ? "no fill" : "success", SendMessageOptions.DontRequireReceiver);
            }
        }

        /// <summary>The plugin's exit dialog, confirmed: it asks the game to quit.</summary>
        public static void quitGame()
        {
            Say("quitGame: exit dialog confirmed");
            GameObject go = GameObject.Find("GameplayState");
            if (go != null) go.SendMessage("quitGame", "confirmed", SendMessageOptions.DontRequireReceiver);
        }
    }
}
