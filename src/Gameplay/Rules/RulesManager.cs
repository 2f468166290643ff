/*
 * Holds a level's active win and lose rules along with the Stats object they share, and answers
 * whether the level is won or lost. InitializeWithRules must follow Init or Clear, because it
 * clears the existing Stats object before each rule writes its limits into it. Update then counts
 * remainingTime down every frame from the moment of that call. The check methods and
 * GetLoseDescription evaluate rules in list order and stop at the first one that is met.
 */
using System.Collections.Generic;
using Common.Managers;
using States;
using UnityEngine;

namespace Gameplay.Rules
{
    public class RulesManager : Manager
    {
        public Stats stats { get; private set; }
        private List<Rule> winRules;
        private List<Rule> loseRules;
        private bool scoreRules;
        private bool showsPoints;
        private float initTime;

        public override void Init()
        {
            Clear();
        }

        public void InitializeWithRules(List<Rule> win, List<Rule> lose)
        {
            winRules = win;
            loseRules = lose;

            scoreRules = false;
            showsPoints = false;

            // Win rules initialize before lose rules, so when both sides write the same field, as
            // two OutOfTimeRules would, the lose rule's value is the one kept.
            stats.Clear();
            foreach (Rule rule in winRules)
            {
                rule.Initialize(stats);

                if (rule.AllowsScoring())
                {
                    scoreRules = true;
                }
                if(rule.ShowsPoints())
                {
                    showsPoints = true;
                }
            }

            foreach (Rule rule in loseRules)
            {
                rule.Initialize(stats);

                if (rule.AllowsScoring())
                {
                    scoreRules = true;
                }
                if (rule.ShowsPoints())
                {
                    showsPoints = true;
                }
            }

            initTime = Time.time;
        }

        public void Clear()
        {
            stats = new Stats();
            winRules = new List<Rule>();
            loseRules = new List<Rule>();
        }

        void Update()
        {
            // Elapsed time since InitializeWithRules is subtracted from maxTime. Without a time
            // rule, maxTime stays float.MaxValue and the subtraction is lost to float precision,
            // so remainingTime stays huge.
            stats.remainingTime = stats.maxTime - (Time.time - initTime);
        }

        public bool CheckWinRules()
        {
            foreach (Rule rule in winRules)
            {
                if (rule.CheckRule(stats))
                {
                    return true;
                }
            }

            return false;
        }

        public bool CheckLoseRules()
        {
            foreach (Rule rule in loseRules)
            {
                if (rule.CheckRule(stats))
                {
                    return true;
                }
            }

            return false;
        }

        public bool HasScoreRules()
        {
            return scoreRules;
        }

        public void ApplyRulesToGameplayConnector(GameplayStateConnector connector)
        {
            foreach (Rule rule in winRules)
            {
                rule.ApplyStatsToConnector(stats, connector);
            }
            foreach (Rule rule in loseRules)
            {
                rule.ApplyStatsToConnector(stats, connector);
            }
        }

        public bool ShowsPoints()
        {
            return showsPoints;
        }

        public string GetLoseDescription()
        {
            foreach (Rule rule in loseRules)
            {
                if (rule.CheckRule(stats))
                {
                    return rule.GetLoseDescription();
                }
            }

            // An empty string means no lose rule is currently met.
            return string.Empty;
        }
    }
}
