// Stand-in for the Heyzap ads SDK: ads are available once the SDK is started, and showing one
// prints a line. The banner prints only when it appears or goes.
using UnityEngine;

namespace Heyzap
{
    public static class HeyzapAds
    {
        public const int FLAG_NO_OPTIONS = 0;

        internal static bool started;

        public static void Start(string publisherId, int options)
        {
            started = true;
            Debug.Log("[Heyzap] started");
        }

        public static void ShowMediationTestSuite() { Debug.Log("[Heyzap] mediation test suite"); }
    }

    public class HZShowOptions
    {
        public string Tag;
    }

    public static class HZInterstitialAd
    {
        /// <summary>
        /// Fetch does nothing here and IsAvailable is true once Start ran, whatever the tag; in the
        /// Heyzap SDK, Fetch loads an ad and IsAvailable means one is ready.
        /// </summary>
        public static void Fetch(string tag = null) { }

        public static bool IsAvailable(string tag = null) { return HeyzapAds.started; }

        public static void ShowWithOptions(HZShowOptions options) { Debug.Log("[Heyzap] interstitial shown: " + options.Tag); }
    }

    public static class HZVideoAd
    {
        public static void Fetch(string tag = null) { }

        public static bool IsAvailable(string tag = null) { return HeyzapAds.started; }

        public static void ShowWithOptions(HZShowOptions options) { Debug.Log("[Heyzap] video shown: " + options.Tag); }
    }

    public class HZBannerShowOptions
    {
        public const string POSITION_BOTTOM = "bottom";
        public string Position = POSITION_BOTTOM;
        public string Tag;
    }

    public static class HZBannerAd
    {
        static bool shown;

        public static void ShowWithOptions(HZBannerShowOptions options)
        {
            if (!shown) Debug.Log("[Heyzap] banner shown: " + options.Tag);
            shown = true;
        }

        public static void Hide()
        {
            if (shown) Debug.Log("[Heyzap] banner hidden");
            shown = false;
        }
    }
}
