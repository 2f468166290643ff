/*
 * Runs a dialog that lets the player skip a level by watching a rewarded video. StartState keeps
 * the level number, wires the connector's delegates and clears any earlier wait. Pressing OK shows
 * a waiting overlay, starts a real-time timeout, tags the request as unlock_6 and asks AdUtils for
 * a video. On success the level is marked skipped, the state stack is popped back to GameplayState
 * and the next level is loaded. A failure, or no answer before the deadline, hides the overlay so
 * the player can try again.
 */
using Gameplay;
using UnityEngine;
using Gameplay.Audio;
using Common.Managers;
using Common.Managers.Audio;
using Common.Managers.States;

namespace States
{
    // PreRewardedAdStateStartParameter
    public class PreRewardedAdStateStartParameter : StartParameter
    {
        /// <summary>
        /// The level being skipped. The level loaded afterwards is this number plus one.
        /// </summary>
        public int levelNo;
    }


    // PreRewardedAdState
    public class PreRewardedAdState : ArcheryUIState<PreRewardedAdStateConnector>
    {
        /// <summary>
        /// How long to wait for an ad result, in real-time seconds, before the overlay is removed.
        /// </summary>
        const float CALLBACK_TIME_OUT = 5.0f;

        public Sound onStartSoundConfig;

        PreRewardedAdStateStartParameter startParameter;
        /// <summary>
        /// Set only between pressing OK and getting a result, hitting the timeout or leaving the
        /// state. Update checks it for the timeout, and RewardedAdCallback checks it before
        /// handling a failure.
        /// </summary>
        bool waitingForAdCallback = false;
        /// <summary>
        /// Measured against Time.realtimeSinceStartup, so the countdown keeps running even when the
        /// game's time scale is zero.
        /// </summary>
        float callbackTimeoutTime = 0;

        #region State implementation
        public override void StartState(StartParameter parameter)
        {
            base.StartState(parameter);

            // If the parameter is not a PreRewardedAdStateStartParameter this gives null, and
            // reading levelNo later would throw.
            startParameter = parameter as PreRewardedAdStateStartParameter;

            connector.onOKButtonClicked = OnOK;
            connector.onReturnButtonClicked = OnReturn;
            connector.onSoundOnOffButtonClicked = Manager.Get<MixersManager>().SwapMainMute;
            connector.onAchievementsButtonClicked = Social.ShowAchievementsUI;

            onStartSoundConfig.Play();

            // Cleared again here so a wait left over from an earlier visit cannot trigger the
            // timeout.
            waitingForAdCallback = false;
        }

        void OnOK()
        {
            Debug.Log("ok em oi 0 " + gameObject.name);
            ShowOverlayAndStartWaiting();
            // The type is set before loading the video so the result handlers can tell this
            // request apart. ShopState uses unlock_7 and ignores results tagged unlock_6.
            AdUtils.Type = AdUtils.RewardedType.unlock_6;
            AdUtils.loadRewardVideoAd();
        }

        void ShowOverlayAndStartWaiting()
        {
            Debug.Log("ok em oi 1 ");
            // Disable all buttons and show overlay with waiting message
            connector.waitingOverlayGameObject.SetActive(true);

            waitingForAdCallback = true;
            // For example, pressing OK at 100 s of real time sets the deadline to 105 s. The first
            // Update after that hides the overlay.
            callbackTimeoutTime = Time.realtimeSinceStartup + CALLBACK_TIME_OUT;
        }

        void HideOverlayAndEndWaiting()
        {
            // Hide overlay and enable buttons again
            connector.waitingOverlayGameObject.SetActive(false);

            waitingForAdCallback = false;


            // Turns the connector object back on so the dialog's buttons are usable again.
            connector.gameObject.SetActive(true);
        }

        void Update()
        {
            // Self-destruct waiting if no response is received in a while

            if (waitingForAdCallback && Time.realtimeSinceStartup > callbackTimeoutTime)
            {
                // Ends the wait without loading anything, which leaves the player on the dialog.
                HideOverlayAndEndWaiting();
            }
        }

        /// <summary>
        /// Acts only while this state is on top of the state machine. A result that arrives after
        /// the player has left the dialog is ignored.
        /// </summary>
        void RewardedAdCallback(bool ok)
        {
            // AdWaterfall will leave global.interstitial active after returning from ad. It closes interstitials
            //  when activating another zone, which this state would do if going to a this level with an interstitial
            //  page active. This avoids that.
            if(Manager.Get<StateMachineManager>().IsCurrentStateA<PreRewardedAdState>())
            {
                if(ok)
                {
                    Manager.Get<StatsManager>().RewardedAdShown();

                    // Marks the current level as skipped before moving on, so the level after it
                    // can be loaded.
                    Manager.Get<LevelsManager>().SkipLevel(startParameter.levelNo);
                    GoToLastLevel();
                }
                else if (waitingForAdCallback)
                {
                    // Ad closed or failed to fetch
                    HideOverlayAndEndWaiting();
                }
            }
        }

        void  GoToLastLevel()
        {
            // For example, a levelNo of 7 loads the config for level 8.
            int destLevelNo = startParameter.levelNo + 1;

            // The stack is popped back to the gameplay state before the loading state is set.
            Manager.Get<StateMachineManager>().PopStatesUntil<GameplayState>();

            Manager.Get<StateMachineManager>().SetState<LoadSceneryState>(
                new LoadSceneryStateStartParameter
                {
                    levelConfig = Manager.Get<LevelsManager>().GetConfigWithNo(destLevelNo)
                });
        }

        void OnReturn()
        {
            // Pops only this dialog and returns to the state beneath it.
            Manager.Get<StateMachineManager>().PopState();
        }

        public override void FinishState()
        {
            base.FinishState();

            // Clears the flag so the timeout cannot fire after this state has ended.
            waitingForAdCallback = false;

        }
        #endregion

        void RewardVideoResultSuccess(string success)
        {
            // Ignores results for other reward types, such as the shop's unlock_7.
            if (AdUtils.Type == AdUtils.RewardedType.unlock_6)
            {
                // This path skips the level without recording the ad in StatsManager and without
                // checking which state is current.
                Manager.Get<LevelsManager>().SkipLevel(startParameter.levelNo);
                GoToLastLevel();
            }

        }

        void RewardVideoResultError(string Error)
        {
            if (AdUtils.Type == AdUtils.RewardedType.unlock_6)
            {
                Debug.LogError("No ads");
                HideOverlayAndEndWaiting();
            }
        }
    }
}
