/*
 * Shows a rating prompt. StartState takes the onDone callback from its parameter and wires the
 * connector's buttons. A rating below four pushes FeedbackState and passes onDone along to it.
 * Four or five stars opens the store page for this app, marks the player as having rated, pops
 * this state and calls onDone.
 */
using Common.Managers;
using Common.Managers.Audio;
using Common.Managers.States;
using Gameplay;
using Gameplay.Audio;
using UnityEngine;

namespace States
{
	// RateUsStateStartParameter
	public class RateUsStateStartParameter : StartParameter
	{
		public delegate void OnDone();

		public OnDone onDone;
	}


	// RateUsState
	[ExecuteInEditMode]
	public class RateUsState : ArcheryUIState<RateUsStateConnector> {

		public Sound onStartSoundConfig;

        RateUsStateStartParameter.OnDone onDone;

		#region State implementation
		public override void StartState(StartParameter parameter)
		{
			base.StartState(parameter);

            // Throws if the parameter is not a RateUsStateStartParameter.
            onDone = (parameter as RateUsStateStartParameter).onDone;

            connector.onApplyButtonClicked = OnApply;
			connector.onReturnButtonClicked = OnReturn;
			connector.onSoundOnOffButtonClicked = Manager.Get<MixersManager>().SwapMainMute;

            onStartSoundConfig.Play();
		}

		void OnApply(int starNo)
		{
			// For example, 3 stars leads to the feedback screen and 4 stars opens the store.
			if (starNo < 4) {
				// we want the input field available in FeedbackState

				StateMachineManager stateMachine = Manager.Get<StateMachineManager>();
				FeedbackStateStartParameter pushParam = new FeedbackStateStartParameter();
                pushParam.onDone = onDone;
				stateMachine.PushState<FeedbackState>(pushParam);

			} else {
				Application.OpenURL ("market://details?id=" + Application.bundleIdentifier);
				Manager.Get<ModelManager>().timeBasedRateUs.RatedAlready ();
				Manager.Get<StateMachineManager>().PopState();
                onDone();
			}
		}

		void OnReturn()
		{
            // Calls onDone without popping this state.
            onDone();
		}

		#endregion
	}
}
