/*
 * Holds the feedback screen's state. StartState takes the completion callback from the start
 * parameter, wires the connector's buttons to local handlers and plays the start sound. Sending
 * feedback passes the text to FeedbackManager, pops two states, marks the time-based rate prompt
 * as rated and then runs the callback. Returning pops only this state.
 */
using UnityEngine;
using Common.Managers;
using Common.Managers.States;
using Common.Managers.Audio;
using Gameplay;
using Gameplay.Audio;

namespace States {
  public class FeedbackStateStartParameter : StartParameter {
    public RateUsStateStartParameter.OnDone onDone;
  }

  public class FeedbackState : ArcheryUIState<FeedbackStateConnector> {
    public Sound onStartSoundConfig;

    RateUsStateStartParameter.OnDone onDone;
    StartParameter startParameter;

    public override void StartState(StartParameter parameter) {
      base.StartState(parameter);
      startParameter = parameter;

      // A parameter that is not a FeedbackStateStartParameter becomes null after the cast, so
      // reading onDone throws.
      onDone = (parameter as FeedbackStateStartParameter).onDone;

      connector.onSendButtonClicked = OnSend;
      connector.onReturnButtonClicked = OnReturn;
      connector.onSoundOnOffButtonClicked = Manager.Get<MixersManager>().SwapMainMute;

      onStartSoundConfig.Play();
    }

    void OnSend(string feedback) {
      Manager.Get<FeedbackManager>().SendFeedback(feedback);
      // The second pop also removes the state beneath this one, so the screen that opened feedback
      // closes together with it.
      Manager.Get<StateMachineManager>().PopState();
      Manager.Get<StateMachineManager>().PopState();
      if (startParameter != null) {
        Manager.Get<ModelManager>().timeBasedRateUs.RatedAlready();
      }
      // onDone is called without a null check, so the start parameter must always supply it.
      onDone();
    }

    void OnReturn() {
      Manager.Get<StateMachineManager>().PopState();
    }
  }
}
