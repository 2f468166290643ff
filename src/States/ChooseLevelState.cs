/*
 * Runs the level-selection screen as a UI state. On start it copies the level list from
 * LevelsManager into the connector and wires the connector's callbacks to its own handlers and to
 * the mute and achievements services. It then plays a start sound and starts music if none is
 * playing. Picking a level sends the state machine to either the scenery loader or the level-start
 * state and then pushes the shop on top, while returning goes to the title state.
 */
using System.Collections.Generic;
using UnityEngine;
using Common.Managers;
using Common.Managers.Audio;
using Common.Managers.States;
using Gameplay;
using Gameplay.Audio;

namespace States
{
    public class ChooseLevelState : ArcheryUIState<ChooseLevelStateConnector>
    {
        public Sound onStartSoundConfig;
        List<LevelConfig> levelConfigs;
        
        public override void StartState(StartParameter startParameter)
        {
            base.StartState(startParameter);
            // Copies the manager's list, so the connector receives a separate List instance.
            levelConfigs = new List<LevelConfig>(Manager.Get<LevelsManager>().levels);
            connector.FillWithLevels(levelConfigs);
            connector.onLevelClicked = OnLevel;
            connector.onReturnButtonClicked = OnReturn;
            connector.onSoundOnOffButtonClicked = Manager.Get<MixersManager>().SwapMainMute;
            connector.onAchievementsButtonClicked = Social.ShowAchievementsUI;
            
            onStartSoundConfig.Play();
            
            if (!Manager.Get<MusicManager>().IsPlaying())
            {
                Manager.Get<MusicManager>().Play();
            }
        }

        private void OnLevel(LevelConfig levelConfig)
        {
            Debug.Log("choose level");
            if (!AdUtils.getIsRemoveAd())
            {
                AdUtils.loadInterstitialAdBetweenScreens(gameObject.name);
            }
            // Levels without rankings replace the current state with scenery loading, while ranked
            // levels push the start-level state and keep this state underneath.
            if (!RankingsIdentifiers.RankingsEnabledForLevelNo(levelConfig.levelNo))
            {
                var parameter = new LoadSceneryStateStartParameter {levelConfig = levelConfig};
                Manager.Get<StateMachineManager>().SetState<LoadSceneryState>(parameter);
            }
            else
            {
                var parameter = new StartLevelStateStartParameter() {levelConfig = levelConfig};
                Manager.Get<StateMachineManager>().PushState<StartLevelState>(parameter);
            }
            // The shop is pushed after either branch, so it sits on top of the chosen level's
            // state, with its return button hidden and no automatic weapon equip.
            Manager.Get<StateMachineManager>().PushState<ShopState>(new ShopStateStartParameter(){showReturnButton = false, autoEquipWeap = false});
        }
        
        private void OnReturn()
        {
            Debug.Log("----Bat dau 2----");
            Manager.Get<StateMachineManager>().SetState<TitleState>();
        }
    }
}
