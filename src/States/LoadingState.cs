/*
 * Waits on a loading screen until ads are available or a real-time limit passes, then switches to
 * the title state. The limit starts when the state starts.
 */
using UnityEngine;
using Common.Managers;
using Common.Managers.States;
using Common.Waterfall;

namespace States {
  public class LoadingState : ArcheryUIState<LoadingStateConnector> {
    private float endTime;
    /// <summary>
    /// Number of real-time seconds to wait for ads before going on to the title screen anyway.
    /// </summary>
    public float tooMuchTimeOnAdsDownload = 8f;
    HeyzapManagerV2 heyzapManager;

    public override void StartState(StartParameter parameter) {
      base.StartState(parameter);

        heyzapManager = Manager.Get<HeyzapManagerV2>();

        endTime = Time.realtimeSinceStartup + tooMuchTimeOnAdsDownload;
    }
    
    public override void UpdateState() {
      base.UpdateState();

      bool isWaterfallReady = false;
      bool tooMuchAnswerTime = Time.realtimeSinceStartup > endTime;

      if (tooMuchAnswerTime || (isWaterfallReady || heyzapManager.AreAnyAdsAvaible())) {
        Manager.Get<StateMachineManager>().SetState<TitleState>();
      }
    }
  }
}
