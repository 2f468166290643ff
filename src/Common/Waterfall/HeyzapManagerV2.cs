using Common.Managers;
using Heyzap;

namespace Common.Waterfall
{
    /// <summary>
    /// Starts the Heyzap SDK and fetches its ads on first use.
    /// </summary>
    public class HeyzapManagerV2 : Manager
    {
        public string publisherId = "hunting-publisher";

        public override void Init()
        {
            HeyzapAds.Start(publisherId, HeyzapAds.FLAG_NO_OPTIONS);
            HZInterstitialAd.Fetch();
            HZVideoAd.Fetch();
        }

        public bool AreAnyAdsAvaible()
        {
            return HZInterstitialAd.IsAvailable() || HZVideoAd.IsAvailable();
        }

        public void HideBanner()
        {
            HZBannerAd.Hide();
        }
    }
}
