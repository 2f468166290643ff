using UnityEngine;
using Gameplay;
using Common.Managers;
using Common.Managers.Audio;
using Common.Managers.States;
using Gameplay.Audio;
using Common.Waterfall;

namespace States
{
    // ShopStateStartParameter.
    public class ShopStateStartParameter : StartParameter
    {
        // Description:
        //     Is return button visible or not? When pushing this state in backstack you probably want the
        //     return button visible, when setting it you want it hidden.
        public bool showReturnButton;
        // Description:
        //     Should we autoequip last weapon on entering the shop? This is a helper functionality that
        //     replicates the customer"s requirement of entering the shop and equipping the weapon the continue to next level.
        public bool autoEquipWeap;

    }


    // ShopState.
    public class ShopState : ArcheryUIState<ShopStateConnector>
    {
        const float CALLBACK_TIME_OUT = 5.0f;
        const bool INSTERSTITIAL_ADS_INSTEAD_OF_REWARDED = true;     // For old Heyzap SDK. Don't check.

        ShopStateStartParameter startParameter;
        bool waitingForAdCallback = false;
        float callbackTimeoutTime = 0;

        #region State implementation
        public override void StartState(StartParameter parameter)
        {
            // Pauses scaled time. The ad timeout uses realtimeSinceStartup and keeps running.
            Time.timeScale = 0;
            base.StartState(parameter);

            startParameter = parameter as ShopStateStartParameter;
    			Manager.Get<MixersManager>().MuteWeapon();
            // Take care of showReturnButton and showPlayButton according to parameter
            if (startParameter.showReturnButton)
            {
                connector.returnButton.gameObject.SetActive(true);
                connector.showPlayButton = false;
            }
            else
            {
                connector.returnButton.gameObject.SetActive(false);
                connector.showPlayButton = true;
            }

            if (startParameter.autoEquipWeap)
            {
                // Runs before the callbacks below are assigned.
                connector.AutoEquipLastWeapon();
            }

            // Assign button listeners in connector
            connector.onWatchAdsButtonClicked = OnWatchAds;
            connector.onReturnButtonClicked = OnReturn;

            waitingForAdCallback = false;

            // Hide the banner
            Manager.Get<HeyzapManagerV2>().HideBanner();

            Manager.Get<MusicManager>().Stop();
        }

        public override void UpdateState()
        {
            base.UpdateState();
            // Hidden on every update, so a banner shown elsewhere while the shop is current is
            // hidden again.
            Manager.Get<HeyzapManagerV2>().HideBanner();
        }

        #endregion

        #region Rewarded callbacks
        /// <summary>
        /// unlock_7 routes the result to this state's handlers. This path neither shows the overlay
        /// nor arms the timeout.
        /// </summary>
        void OnWatchAds()
        {
            AdUtils.Type = AdUtils.RewardedType.unlock_7;

            AdUtils.loadRewardVideoAd();
        }

        /// <summary>
        /// On timeout, the overlay is cleared and the lock state is redrawn.
        /// </summary>
        void Update()
        {
            // Self-destruct waiting if no response is received in a while

            if (waitingForAdCallback && Time.realtimeSinceStartup > callbackTimeoutTime)
            {
                HideOverlayAndEndWaiting();
                connector.UpdateLockedButtons();
            }
        }
        #endregion

        void OnReturn()
        {
            // showing interstitial when user exit shop state banner
            Debug.Log("---return---");
            // An interstitial shows only when ads are not removed. The state is popped either way.
            if (!AdUtils.getIsRemoveAd())
            {
                AdUtils.loadInterstitialAdBetweenScreens(gameObject.name);
            }

            Manager.Get<StateMachineManager>().PopState();
        }

        void ShowOverlayAndStartWaiting()
        {
            // Disable all buttons and show overlay with waiting message
            connector.waitingOverlayGameObject.SetActive(true);

            waitingForAdCallback = true;
            callbackTimeoutTime = Time.realtimeSinceStartup + CALLBACK_TIME_OUT;
        }

        void HideOverlayAndEndWaiting()
        {
            // Hide overlay and enable buttons again

            connector.waitingOverlayGameObject.SetActive(false);

            waitingForAdCallback = false;

            connector.gameObject.SetActive(true);
        }

        /// <summary>
        /// Acts only while the shop is the current state. Otherwise the result is dropped.
        /// </summary>
        void RewardedAdCallback(bool ok)
        {
            // AdWaterfall will leave global.interstitial active after returning from ad. It closes interstitials
            //  when activating another zone, which this state would do if going to a this level with an interstitial
            //  page active. This avoids that.
            if(Manager.Get<StateMachineManager>().IsCurrentStateA<ShopState>())
            {
                if(ok)
                {
                    WatchedDesiredAd();
                }
                else if (waitingForAdCallback)
                {
                    // Ad closed or failed to fetch
                    HideOverlayAndEndWaiting();
                    connector.UpdateLockedButtons();
                }
            }
        }

        /// <summary>
        /// A completed interstitial counts the same as a rewarded ad.
        /// </summary>
        void InterstitalAdShowCallback ()
        {
            if(Manager.Get<StateMachineManager>().IsCurrentStateA<ShopState>())
            {
                WatchedDesiredAd();
            }
        }

        /// <summary>
        /// The count persists under "NumberOfWatchedAds". A missing key reads as 0, so the first ad
        /// stores 1. Locked buttons refresh after the write so the connector sees the new count.
        /// </summary>
        void WatchedDesiredAd ()
        {
            Manager.Get<StatsManager>().RewardedAdShown();

            int watchedAdsNo = PlayerPrefs.GetInt("NumberOfWatchedAds");
            Debug.Log("watchedAdsNo: " + watchedAdsNo);
            watchedAdsNo++;
            Debug.Log("watchedAdsNo++: " + watchedAdsNo);
            PlayerPrefs.SetInt("NumberOfWatchedAds", watchedAdsNo);
            Debug.Log("NumberOfWatchedAds PlayerPrefs: " + PlayerPrefs.GetInt("NumberOfWatchedAds"));
            connector.UpdateLockedButtons();
        }

        public override void FinishState()
        {
            base.FinishState();

            waitingForAdCallback = false;

            // On leaving, the global banner is shown or hidden according to the model, undoing the
            // shop's hiding.
            if (Manager.Get<ModelManager>().globalBanner.HasToShowGlobalBanner())
            {
                AdWaterfall.get.ShowBanner("global.banner");
            }
            else
            {
                AdWaterfall.get.HideBanner();
            }
        }

        #region adsutils

        /// <summary>
        /// unlock_7 filters out results meant for PreRewardedAdState's unlock_6.
        /// </summary>
        void RewardVideoResultSuccess(string success)
        {
            if (AdUtils.Type == AdUtils.RewardedType.unlock_7)
            {
                RewardedAdCallback(true);
            }
        }

        void Start()
        {
            Debug.Log("Minh abc " + gameObject.name);
        }

        void RewardVideoResultError(string success)
        {
            if (AdUtils.Type == AdUtils.RewardedType.unlock_7)
            {
                Debug.LogError("No Ads");
                RewardedAdCallback(false);
            }

        }

        #endregion
    }
}
