/*
 * Runs the pause overlay pushed over gameplay. StartState keeps the level, wires quit, restart,
 * return, sound and achievements callbacks and plays the start sound. Each action first pops the
 * pause overlay. Restart then reloads the same level's scenery, quit moves to level selection, and
 * return simply resumes.
 */
using UnityEngine;
using Common.Managers;
using Common.Managers.States;
using Common.Managers.Audio;
using Common.Utils;
using Gameplay;
using Gameplay.Player;
using Gameplay.Enemies;
using Gameplay.Enemies.Movements;
using Gameplay.Audio;
using Gameplay.Rules;

namespace States {
  public class PauseStateStartParameter : StartParameter {
    public LevelConfig levelConfig;
  }

  public class PauseState : ArcheryUIState<PauseStateConnector> {
    public Sound onStartSoundConfig;

    LevelConfig levelConfig;

    public override void StartState(StartParameter parameter) {
      base.StartState(parameter);

      // The level is kept so that restart can reload the same level.
      levelConfig = (parameter as PauseStateStartParameter).levelConfig;

      connector.onQuitButtonClicked = OnQuit;
      connector.onRestartButtonClicked = OnRestart;
      connector.onReturnButtonClicked = OnReturn;
      connector.onSoundOnOffButtonClicked = Manager.Get<MixersManager>().SwapMainMute;
      // The achievements button opens the platform's Social achievements interface directly.
      connector.onAchievementsButtonClicked = Social.ShowAchievementsUI;

      onStartSoundConfig.Play();
    }

    void OnRestart() {
      // The overlay is popped before the replacement state is set, so SetState acts on the
      // gameplay state underneath.
      Manager.Get<StateMachineManager>().PopState();
      Manager.Get<StateMachineManager>().SetState<LoadSceneryState>(new LoadSceneryStateStartParameter{
        levelConfig = levelConfig
      });
    }

    void OnQuit() {
      Manager.Get<StateMachineManager>().PopState();

      // back to map
      Manager.Get<StateMachineManager>().SetState<ChooseLevelState>();
    }

    void OnReturn() {
      Manager.Get<StateMachineManager>().PopState();
    }
  }
}
