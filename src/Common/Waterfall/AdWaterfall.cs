/*
 * Tries each configured ad step in order until one has a ready ad for the context, then shows it.
 * Each try is reported to the stats server, and so is the ad that is shown. Nothing runs once ads
 * are removed. Banners are shown and hidden directly.
 */
using System;
using Common.Managers;
using Heyzap;

namespace Common.Waterfall
{
    /// <summary>
    /// Shows an interstitial by trying its steps in order until one has an ad, telling the stats
    /// server of each try and of the ad shown. None is shown once ads are removed.
    /// </summary>
    public class AdWaterfall : MonoBehaviourSingleton<AdWaterfall>
    {
        [Serializable]
        public class Step
        {
            public string id;
            public string type;
        }

        public Step[] steps =
        {
            new Step { id = "heyzap.interstitial", type = "interstitial" },
            new Step { id = "heyzap.video", type = "video" }
        };

        public void ShowInterstitialAd(string context)
        {
            if (AdUtils.getIsRemoveAd())
            {
                return;
            }
            var statsManager = Manager.Get<StatsManager>();
            // The result is unused. The first Get runs HeyzapManagerV2.Init, which starts the SDK
            // and fetches ads before availability is checked below.
            Manager.Get<HeyzapManagerV2>();
            for (int i = 0; i < steps.Length; i++)
            {
                Step step = steps[i];
                // Each step is reported by its 1-based position before it is known whether that
                // step has an ad.
                statsManager.Track(statsManager.stats.TrackWaterfallStepTried(step.id, i + 1, step.type));
                var options = new HZShowOptions { Tag = context };
                // If a step's type is neither value or its ad isn't ready, the loop moves on to
                // the next step. If no step has an ad, only the tries are reported.
                if (step.type == "video" && HZVideoAd.IsAvailable(context))
                {
                    HZVideoAd.ShowWithOptions(options);
                }
                else if (step.type == "interstitial" && HZInterstitialAd.IsAvailable(context))
                {
                    HZInterstitialAd.ShowWithOptions(options);
                }
                else
                {
                    continue;
                }
                // This is reached only after an ad was shown, and return stops at that step.
                statsManager.Track(statsManager.stats.TrackAdShownWithReason(context));
                return;
            }
        }

        public void ShowBanner(string tag)
        {
            HZBannerAd.ShowWithOptions(new HZBannerShowOptions { Tag = tag });
        }

        public void HideBanner()
        {
            HZBannerAd.Hide();
        }
    }
}
