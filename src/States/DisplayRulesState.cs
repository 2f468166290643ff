/*
 * Shows a level's rules screen as a UI state with no background or overlay. It reads the level
 * config from a DisplayRulesStateStartParameter and passes the connector the level number, the win
 * and lose rules, and whether wind is non-zero. It then plays a start sound. Pressing start pops
 * this state off the state machine, revealing the state beneath it.
 */
using UnityEngine;
using Common.Managers;
using Common.Managers.Audio;
using Common.Managers.States;
using Gameplay;
using Gameplay.Audio;

namespace States
{
    public class DisplayRulesStateStartParameter : StartParameter
    {
        public LevelConfig levelConfig;
    }
    public class DisplayRulesState : ArcheryUIState<DisplayRulesStateConnector>
    {
        public Sound onStartSoundConfig;

        protected override bool hasBackground { get { return false; } }
        protected override bool hasBackgroundOverlay { get { return false; } }

        public override void StartState(StartParameter parameter)
        {
            base.StartState(parameter);
            connector.onStartButtonClicked = OnStart;
            connector.onSoundOnOffButtonClicked = Manager.Get<MixersManager>().SwapMainMute;
            connector.onAchievementsButtonClicked = Social.ShowAchievementsUI;
            
            // The parameter must be a DisplayRulesStateStartParameter; any other type becomes null
            // here, and reading levelConfig on the next line then throws.
            DisplayRulesStateStartParameter param = parameter as DisplayRulesStateStartParameter;
            connector.SetLevel(param.levelConfig.levelNo);
            connector.FillWithRules(param.levelConfig.GetWinRules(), param.levelConfig.GetLoseRules(),
                                    param.levelConfig.wind != 0);
            
            onStartSoundConfig.Play();
        }

        void OnStart()
        {
            Manager.Get<StateMachineManager>().PopState();
        }
    }
}
