/*
 * Runs the title screen. On start it pauses game time, mutes the weapon mixer, binds the
 * connector's callbacks to mixer, social, ad and navigation actions, starts music, and shows or
 * hides the global banner. Pressing start requests an interstitial unless ads are removed and then
 * moves to level selection, while back quits, possibly after a rate-us prompt pushed on top. Each
 * update shows the ad tests button only in developer mode.
 */
using Common.Behaviours;
using Common.Crosspromo;
using Common.Managers;
using Common.Managers.Audio;
using Common.Managers.States;
using Common.Waterfall;
using Gameplay;
using Gameplay.Audio;
using Heyzap;
using UnityEngine;
using Random = UnityEngine.Random;

namespace States
{
    public class TitleState : ArcheryUIState<TitleStateConnector>
    {
        /// <summary>
        /// The title screen turns automatic ads off; the member is virtual, so a subclass can
        /// change this.
        /// </summary>
        protected virtual bool autoShowAds { get { return false; } }

        public override void StartState(StartParameter parameter)
        {
            // Time scale is set to zero before the base start, which freezes gameplay time under
            // the title screen.
            Time.timeScale = 0.0f;
            base.StartState(parameter);
            Manager.Get<MixersManager>().MuteWeapon();
            connector.onSoundOnOffButtonClicked = Manager.Get<MixersManager>().SwapMainMute;
            connector.onStartButtonClicked = OnStart;
            connector.onSeeOtherGamesButtonClicked = OnSeeOtherGames;
            connector.onAchievementsButtonClicked = Social.ShowAchievementsUI;
            connector.onBackButtonClicked = OnBack;
            // The see-other-games group is visible only when the model enables it.
            connector.seeOtherGamesGO.SetActive(Manager.Get<ModelManager>().sog.IsSOGEnabled());
            Manager.Get<MusicManager>().Play();
            // The lambda wraps the mediation test suite call so it fits the parameterless
            // delegate.
            connector.onAdTestsButtonClicked = () => { HeyzapAds.ShowMediationTestSuite(); };

            if (Manager.Get<ModelManager>().globalBanner.HasToShowGlobalBanner())
                AdWaterfall.get.ShowBanner("global.banner");
            else
                AdWaterfall.get.HideBanner();
            Manager.Get<CrosspromoManager>().TryToShowIconAt(Manager.Get<CanvasManager>().canvas, this, new Vector2(1,0.5f));
        }

        private void OnStart()
        {
            // The interstitial is requested before the state switch, with this object's name
            // passed as the screen identifier.
            if(!AdUtils.getIsRemoveAd()){
                AdUtils.loadInterstitialAdBetweenScreens(gameObject.name);
            }
            Manager.Get<StateMachineManager>().SetState<ChooseLevelState>();
        }

        public override void UpdateState()
        {
            base.UpdateState();
            // The ad tests button shows only in developer mode, that is in a development build.
            connector.adTestsButton.gameObject.SetActive(MonoBehaviourSingleton<DeveloperModeBehaviour>.get.isDeveloper);
        }

        /// <summary>
        /// Quits through the ad plugin; when a rating is due, the rating prompt comes first and
        /// quits when it is done. Back does nothing while another state is over the title.
        /// </summary>
        private void OnBack()
        {
            if (!Manager.Get<StateMachineManager>().IsCurrentStateA<TitleState>())
            {
                return;
            }
            if (Manager.Get<ModelManager>().timeBasedRateUs.HasToShowRateUs())
            {
                Manager.Get<StateMachineManager>().PushState<RateUsState>(new RateUsStateStartParameter { onDone = AdUtils.quitGame });
            }
            else
            {
                AdUtils.quitGame();
            }
        }

        private void OnSeeOtherGames()
        {
            Application.OpenURL(Manager.Get<ModelManager>().sog.GetSOGURL());
            Manager.Get<StatsManager>().SeeOtherGamesClicked();
        }
    }
}
