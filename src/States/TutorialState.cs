/*
 * Runs the tutorial as a pushed state. It binds the start, sound and achievement callbacks, plays
 * a start sound, and pops itself when start is pressed, which returns to the state beneath.
 */
using Common.Managers;
using Common.Managers.Audio;
using Common.Managers.States;
using Common.Managers.States.UI;
using Gameplay.Audio;
using UnityEngine;

namespace States
{
    public class TutorialState : ArcheryUIState<TutorialStateConnector>
    {
        public Sound onStartSoundConfig;

        /// <summary>
        /// Keeps automatic ads off while the tutorial is shown.
        /// </summary>
        protected override bool autoShowAds { get { return false; } }

        public override void StartState(StartParameter parameter)
        {
            base.StartState(parameter);

            connector.onStartButtonClicked = OnStart;
            connector.onSoundOnOffButtonClicked = Manager.Get<MixersManager>().SwapMainMute;
            connector.onAchievementsButtonClicked = Social.ShowAchievementsUI;

            onStartSoundConfig.Play(null);
        }

        private void OnStart()
        {
            Manager.Get<StateMachineManager>().PopState();
        }
    }
}
