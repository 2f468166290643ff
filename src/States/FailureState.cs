/*
 * Runs the level-failure screen as a UI state. On start it stores the FailureStateStartParameter
 * and wires the connector callbacks. It shows the skip option only for skippable levels, sets the
 * lose description, plays the failure clip and starts music if none is playing. If the ad rules
 * require it for this state, an interstitial is scheduled one second later in real time and shown
 * once from UpdateState. Restart reloads the same level's scenery, shop restarts and then pushes
 * the shop, skip pushes the pre-rewarded-ad state, and back returns to level selection.
 */
using Common.Crosspromo;
using Common.Managers;
using Common.Managers.Audio;
using Common.Managers.States;
using Common.Waterfall;
using Gameplay;
using Gameplay.Audio;
using Gameplay.Rules;
using UnityEngine;

namespace States
{
    public class FailureStateStartParameter : StartParameter
    {
        public LevelConfig levelConfig;
        public Stats stats;
        public bool rankingPlay = false;
        public string loseDescription;
    }

    public class FailureState : ArcheryUIState<FailureStateConnector>
    {
        public GameSound gameSound;
        public Sound onStartSoundConfig;

        FailureStateStartParameter startParameter;

        /// <summary>
        /// Real-time timestamp for the pending interstitial. float.MaxValue means none is pending,
        /// so the check in UpdateState never passes.
        /// </summary>
        float showAdOn = float.MaxValue;
        protected override bool hasBackgroundOverlay
        {
            get { return false; }
        }

        protected override bool autoShowAds
        {
            get { return false; }
        }

        public override void StartState(StartParameter parameter)
        {
            base.StartState(parameter);
            startParameter = parameter as FailureStateStartParameter;
            connector.onSoundOnOffButtonClicked = Manager.Get<MixersManager>().SwapMainMute;
            connector.onBackToMapButtonClicked = OnBackToMap;
            connector.onRestartButtonClicked = OnRestart;
            connector.onAchievementsButtonClicked = Social.ShowAchievementsUI;
            connector.onShopButtonClicked = OnShop;

            bool skippable = Manager.Get<LevelsManager>().IsSkippable(startParameter.levelConfig.levelNo);

            if (!skippable)
            {
                connector.skipGameObject.SetActive(false);
            }
            else
            {
                connector.skipGameObject.SetActive(true);
                connector.onSkipButtonClicked = OnSkip;
            } 

            connector.SetNonRankingMode();
            
            connector.SetAdditionalInfoText(startParameter.loseDescription);
            
            onStartSoundConfig.clip = Manager.Get<ClipsManager>().GetClipFor(gameSound);
            onStartSoundConfig.Play();

            // Passes the finished-level count and the next level number, which is the current one
            // plus one, so the ad rules can judge this context.
            if (Manager.Get<ModelManager>().levelBasedAdRequirements.HasToShowAdForContext(
                    AdsContext.StateToStringId(this),
                    Manager.Get<LevelsManager>().levelsFinished,
                    startParameter.levelConfig.levelNo + 1))
            {
                // Schedules the ad one second ahead using realtimeSinceStartup, which ignores
                // Time.timeScale.
                showAdOn = Time.realtimeSinceStartup + 1f;
            }
            
            if (!Manager.Get<MusicManager>().IsPlaying())
            {
                Manager.Get<MusicManager>().Play();
            }

            // Vector2.one times (1, 0.5) is (1, 0.5), which is passed as the position for the
            // cross-promo icon.
            Manager.Get<CrosspromoManager>().TryToShowIconAt(Manager.Get<CanvasManager>().canvas, this, Vector2.one * new Vector2(1, 0.5f));
        }

        public override void UpdateState()
        {
            base.UpdateState();
            if (Time.realtimeSinceStartup > showAdOn)
            {
                string context = AdsContext.StateToStringId(this).ToTitleCase();
                AdWaterfall.I.ShowInterstitialAd(context);
                // Resetting to float.MaxValue makes the ad show only once per StartState.
                showAdOn = float.MaxValue;
            }
        }
        
        private void OnShop()
        {
            Debug.Log("Mua súng đi em ");
            // Sets the scenery-loading state first and then pushes the shop over it, so the shop
            // sits on top of the reloading level.
            OnRestart();
            Manager.Get<StateMachineManager>().PushState<ShopState>(new ShopStateStartParameter(){showReturnButton = false, autoEquipWeap = false});
        }
        

        void OnRestart()
        {
            var smhm = Manager.Get<StateMachineManager>();
            var parameter = new LoadSceneryStateStartParameter();
            parameter.levelConfig = startParameter.levelConfig;
            smhm.SetState<LoadSceneryState>(parameter);
        }

        void OnSkip()
        {
            Debug.Log("Mua súng đi em 2");
            // Pushes rather than sets, which keeps this failure screen beneath the pre-rewarded-ad
            // state.
            Manager.Get<StateMachineManager>().PushState<PreRewardedAdState>(new PreRewardedAdStateStartParameter()
            {
                levelNo = startParameter.levelConfig.levelNo
            });
        }

        void OnBackToMap()
        {
            Manager.Get<StateMachineManager>().SetState<ChooseLevelState>();
        }
    }
}
