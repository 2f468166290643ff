/*
 * Runs one level from setup to result. StartState activates the player at the scenery's position
 * for the level, loads win and lose rules, registers enemy spawn configurations and pushes a
 * tutorial or rules overlay on top. Each update refreshes the HUD from the rules and checks win,
 * then lose. A result starts a real-time wait, after which the state is replaced by the success or
 * failure state. Freeze and unfreeze mute the weapon and set time scale for overlays, and
 * FinishState clears every manager the level used.
 */
using System.Collections;
using UnityEngine;
using Common.Utils;
using Common.Managers;
using Common.Managers.States;
using Common.Crosspromo;
using Common.Waterfall;
using Gameplay;
using Gameplay.Player;
using Gameplay.Enemies;
using Gameplay.Enemies.Movements;
using Gameplay.Audio;
using Gameplay.Rules;

namespace States {
  public class GameplayStateStartParameter : StartParameter {
    public LevelConfig levelConfig;
    public Scenery scenery;
  }

  public class GameplayState : ArcheryUIState<GameplayStateConnector> {
    LevelConfig levelConfig;

    Player player;
    LevelsManager levelsManager;
    RulesManager rulesManager;
    MovementsManager movementsManager;
    EnemiesSpawnersManager spawnersManager;
    MixersManager mixersManager;
    AchievementsManager achievementsManager;

    HeyzapManagerV2 heyzapManager;

    /// <summary>
    /// Set when a win or loss is first detected, so only one result coroutine starts while the
    /// end-of-level wait runs.
    /// </summary>
    bool waitingToFinish;

    protected override bool hasBackground {
      get {
        return false;
      }
    }

    protected override bool hasBackgroundOverlay {
      get {
        return false;
      }
    }

    public override void StartState(StartParameter parameter) {
      base.StartState(parameter);

      var gsp = (parameter as GameplayStateStartParameter);
      levelConfig = gsp.levelConfig;
      var scenery = gsp.scenery;

      // Player and managers are cached once per start. StartState must run before UpdateState,
      // Success or Failure use them.
      player                  = MonoBehaviourSingleton<Player>.get;
      levelsManager           = Manager.Get<LevelsManager>();
      rulesManager            = Manager.Get<RulesManager>();
      movementsManager        = Manager.Get<MovementsManager>();
      spawnersManager         = Manager.Get<EnemiesSpawnersManager>();
      mixersManager           = Manager.Get<MixersManager>();
      achievementsManager     = Manager.Get<AchievementsManager>();
       

      Transform playerPosition = scenery.GetPlayerPositionTransformForLevelNo(levelConfig.levelNo);
      player.ActivateWith(playerPosition, levelConfig.wind);
      // Movement setup takes the player's transform, so it has to run after the player is
      // activated at its level position.
      movementsManager.InitializeWith(player.transform);

      rulesManager.InitializeWithRules(levelConfig.GetWinRules(), levelConfig.GetLoseRules());
      // The HUD is filled from the new rules straight away rather than waiting for the first
      // update.
      rulesManager.ApplyRulesToGameplayConnector(connector);

      connector.SetWind(levelConfig.wind);

      mixersManager.UnmuteWeapon();

      // Each enemy configuration is asserted before it is handed to the spawner, so a
      // misconfigured entry fails during setup.
      foreach (var config in levelConfig.enemies) {
        config.AssertProperlyConfigurated();
        spawnersManager.AddSpawnConfiguration(config);
      }

      connector.onPauseButtonClicked = OnPause;

      // The tutorial or rules overlay is pushed above this state, which stays underneath and is
      // frozen while the overlay is shown.
      if (levelConfig.showsTutorial) {
        Manager.Get<StateMachineManager>().PushState<TutorialState>();
      } else {
        Manager.Get<StateMachineManager>().PushState<DisplayRulesState>(new DisplayRulesStateStartParameter { levelConfig = levelConfig });
      }

      achievementsManager.NotifyNewSession();

      heyzapManager = Manager.Get<HeyzapManagerV2>();
      ShowCrosspromo();
    }

    void OnPause() {
      Manager.Get<StateMachineManager>().PushState<PauseState>(new PauseStateStartParameter { levelConfig = levelConfig });
    }

    public override void UpdateState() {
      base.UpdateState();
      heyzapManager.HideBanner();

      rulesManager.ApplyRulesToGameplayConnector(connector);

      // Win rules are checked first, so if win and lose rules both hold in the same frame, the
      // level counts as a success.
      if (!waitingToFinish) {
        if (rulesManager.CheckWinRules()) {
          StartCoroutine(SuccessCoroutine());
          player.HideWeapon();
          waitingToFinish = true;
        } else if (rulesManager.CheckLoseRules()) {
          StartCoroutine(FailureCoroutine());
          player.HideWeapon();
          waitingToFinish = true;
        }
      }
    }

    IEnumerator SuccessCoroutine() {
      var waitFor = MonoBehaviourSingleton<GlobalConfig>.get.beforeSuccessWaitDuration;
      // The delay length comes from GlobalConfig and is waited through
      // Enumerators.WaitForRealSeconds, so play goes on visibly before the result screen.
      yield return StartCoroutine(Enumerators.WaitForRealSeconds(waitFor));
      Success();
      waitingToFinish = false;
    }

    IEnumerator FailureCoroutine() {
      waitingToFinish = true;
      var waitFor = MonoBehaviourSingleton<GlobalConfig>.get.beforeFailureWaitDuration;
      yield return StartCoroutine(Enumerators.WaitForRealSeconds(waitFor));
      // Win rules are checked again after the failure delay. A win reached during that wait turns
      // the result into success.
      if (rulesManager.CheckWinRules()) {
        Success();
      } else {
        Failure();  
      }
      waitingToFinish = false;
    }

    void Success() {
      achievementsManager.NotifyLevelFinished(levelConfig.levelNo, true);
      levelsManager.FinishedLevel(levelConfig, rulesManager.stats);
      // SetState replaces this state rather than pushing on top of it. The ranking flag is looked
      // up by level number.
      Manager.Get<StateMachineManager>().SetState<SuccessState>(new SuccessStateStartParameter { 
        levelConfig = levelConfig,
        stats = rulesManager.stats,
        rankingPlay = RankingsIdentifiers.RankingsEnabledForLevelNo(levelConfig.levelNo)
      });
    }

    void Failure() {
      achievementsManager.NotifyLevelFinished(levelConfig.levelNo, false);
      levelsManager.FailedLevel(levelConfig);
      // The lose description comes from the rules manager, and the failure connector later shows
      // it as its additional info text.
      Manager.Get<StateMachineManager>().SetState<FailureState>(new FailureStateStartParameter { 
        levelConfig = levelConfig,
        stats = rulesManager.stats,
        rankingPlay = RankingsIdentifiers.RankingsEnabledForLevelNo(levelConfig.levelNo),
        loseDescription = rulesManager.GetLoseDescription()
      });
    }

    /// <summary>
    /// Freezing stops game time by setting the time scale to 0 and mutes weapon sounds while an
    /// overlay is on top.
    /// </summary>
    public override void FreezeState() {
      base.FreezeState();
      mixersManager.MuteWeapon();
      TimeScaleHelper.value = 0;
    }

    /// <summary>
    /// Unfreezing restores time and sound before the base class runs, then offers the
    /// cross-promotion icon again.
    /// </summary>
    public override void UnfreezeState() {
      TimeScaleHelper.value = 1f;
      mixersManager.UnmuteWeapon();
      ShowCrosspromo();
      base.UnfreezeState();
    }

    void ShowCrosspromo() {
      Manager.Get<CrosspromoManager>().TryToShowIconAt(Manager.Get<CanvasManager>().canvas, this, new Vector2(0f, 0.5f));
    }

    /// <summary>
    /// Time scale is left at 0 and every gameplay manager is cleared before the base class
    /// finishes. A global banner is shown only when the model asks for one.
    /// </summary>
    public override void FinishState() {
      TimeScaleHelper.value = 0;
      mixersManager.MuteWeapon();
      spawnersManager.Clear();
      movementsManager.Clear();
      rulesManager.Clear();
      player.Deactivate();
      Manager.Get<ShootingManager>().Clear();
      base.FinishState();
      if (Manager.Get<ModelManager>().globalBanner.HasToShowGlobalBanner()) {
        AdWaterfall.get.ShowBanner("global.banner");
      }
    }

    public void ShowDeathAnimation() {
      connector.ShowDeathAnimation();
    }

    void quitGame(string success) {
      UnityEngine.Application.Quit();
    }
  }
}
