using System;
using System.Collections.Generic;
using System.Linq;
using Gameplay.Enemies;
using Gameplay.Rules;

namespace Gameplay
{
    /// <summary>
    /// One level as Levels.json describes it: its scenery, wind, animals and rules.
    /// </summary>
    [Serializable]
    public class LevelConfig
    {
        public int levelNo;
        public string sceneName;
        public string pathToIcon;
        public float wind;
        public bool showsTutorial;
        public List<EnemiesSpawnConfiguration> enemies = new List<EnemiesSpawnConfiguration>();
        public List<SerializedLevelWinRule> winRules = new List<SerializedLevelWinRule>();
        public List<SerializedLevelLoseRule> loseRules = new List<SerializedLevelLoseRule>();

        /// <summary>
        /// A time rule among the win rules is marked as one, so it reads as "survive".
        /// </summary>
        public List<Rule> GetWinRules()
        {
            List<Rule> rules = winRules.Select(r => r.GetRule()).ToList();
            foreach (OutOfTimeRule rule in rules.OfType<OutOfTimeRule>())
            {
                rule.hackyWayToDetermineIfItsWinningRule = true;
            }
            return rules;
        }

        public List<Rule> GetLoseRules()
        {
            return loseRules.Select(r => r.GetRule()).ToList();
        }
    }
}
