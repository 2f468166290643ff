/*
 * Loads a level's scene and hands it to gameplay. StartState notes any Scenery already present and
 * schedules the load a moment later, and OnGUI performs the load once. UpdateState searches each
 * frame until it finds a Scenery that differs from the old one, then replaces itself with the
 * gameplay state for that level and scenery.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Common.Managers;
using Common.Managers.States;
using Common.Utils;
using Gameplay;

namespace States {
  public class LoadSceneryStateStartParameter : StartParameter {
    public LevelConfig levelConfig;
  }

  public class LoadSceneryState : ArcheryUIState<LoadSceneryStateConnector> {
    LevelConfig levelConfig;
    Scenery lastScenery;
    Scenery scenery;
    float loadIn;
    bool waitingToLoad;

    protected override bool autoShowAds {
      get {
        return true;
      }
    }

    public override void StartState(StartParameter parameter) {
      base.StartState(parameter);
      levelConfig = (parameter as LoadSceneryStateStartParameter).levelConfig;
      // The Scenery from the previous scene is remembered so UpdateState can tell it apart from
      // the one the new scene brings.
      lastScenery = FindObjectOfType(typeof(Scenery)) as Scenery;
      // The load is scheduled 0.01 seconds of real time ahead and flagged, so OnGUI triggers it
      // only once.
      loadIn = Time.realtimeSinceStartup + 0.01f;
      waitingToLoad = true;
    }

    //HACK: unity bug.
    void OnGUI() {
      if (Time.realtimeSinceStartup > loadIn) {
        if (waitingToLoad) {
          Load();
          waitingToLoad = false;
        }
      }
    }

    void Load() {
      // The level number is recorded as last played before the scene load begins.
      Manager.Get<LevelsManager>().lastPlayedLevelNo = levelConfig.levelNo;
      SceneManager.LoadScene(levelConfig.sceneName);
    }

    public override void UpdateState() {
      // Until a Scenery different from the remembered one exists, the state keeps searching and
      // returns without changing state.
      if (scenery == null || scenery == lastScenery) {
        scenery = FindObjectOfType(typeof(Scenery)) as Scenery;
        return;
      }

      var parameter = new GameplayStateStartParameter {
        levelConfig = levelConfig,
        scenery = scenery
      };

      Manager.Get<StateMachineManager>().SetState<GameplayState>(parameter);
      // The reference is cleared after handing off, so a later run cannot reuse this scenery.
      scenery = null;
    }
  }
}
