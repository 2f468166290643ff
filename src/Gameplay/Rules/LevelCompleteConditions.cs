/*
 * Defines a level's end conditions. SerializedLevelWinRule and SerializedLevelLoseRule are
 * inspector-editable holders that keep one instance of each rule they can choose from, and GetRule
 * returns the one selected by ruleType. Rule is the shared contract: Initialize writes a rule's
 * starting limits into a shared Stats, CheckRule reports whether the rule is met,
 * ApplyStatsToConnector pushes display data, and the string methods supply tutorial and lose text.
 * OutOfTimeRule is the time-limit rule and can sit on either side.
 */
using System;
using UnityEngine;
using States;

namespace Gameplay.Rules
{
    [Serializable]
    public class SerializedLevelWinRule
    {
        [Serializable]
        public enum WinRuleType
        {
            TARGET_POINTS,
            TARGET_KILLS,
            OUT_OF_TIME
        }

        public TargetPointsRule pointsRule = new TargetPointsRule();
        public TargetKillsRule killsRule = new TargetKillsRule();
        public OutOfTimeRule outOfTimeRule = new OutOfTimeRule();

        /// <summary>
        /// Changing this only changes which held instance GetRule returns, and the other instances
        /// keep their settings.
        /// </summary>
        public WinRuleType ruleType = WinRuleType.TARGET_KILLS;

        public Rule GetRule()
        {
            switch (ruleType)
            {
                case WinRuleType.TARGET_POINTS :
                    return pointsRule;
                case WinRuleType.TARGET_KILLS :
                    return killsRule;
                case WinRuleType.OUT_OF_TIME :
                // OUT_OF_TIME and any value outside the enum both return the time rule.
                default :
                    return outOfTimeRule;
            }
        }
    }

    [Serializable]
    public class SerializedLevelLoseRule
    {
        [Serializable]
        public enum LoseRuleType
        {
            OUT_OF_TIME,
            OUT_OF_AMMO,
            DIE,
            FORBIDDEN_TARGET_KILLED
        }

        public OutOfTimeRule outOfTimeRule = new OutOfTimeRule();
        public OutOfAmmoRule outOfAmmoRule = new OutOfAmmoRule();
        public DieRule dieRule = new DieRule();
        public ForbiddenTargetKilledRule forbiddenTargetKilledRule = new ForbiddenTargetKilledRule();

        public LoseRuleType ruleType = LoseRuleType.OUT_OF_AMMO;

        public Rule GetRule()
        {
            switch (ruleType)
            {
                case LoseRuleType.OUT_OF_TIME :
                    return outOfTimeRule;
                case LoseRuleType.OUT_OF_AMMO :
                    return outOfAmmoRule;
                case LoseRuleType.FORBIDDEN_TARGET_KILLED :
                    return forbiddenTargetKilledRule;
                case LoseRuleType.DIE :
                // DIE and any unlisted value return the die rule.
                default :
                    return dieRule;
            }
        }
    }

    public abstract class Rule
    {
        public abstract int displayPriority { get; }

        protected Stats stats;

        public abstract void Initialize(Stats stats);
        public abstract bool CheckRule(Stats stats);
        public abstract void ApplyStatsToConnector(Stats stats, GameplayStateConnector connector);
        public abstract bool AllowsScoring();
        public abstract bool ShowsPoints();
        public abstract string GetTutorialDescription();
        public abstract string GetLoseDescription();

        public string GetPathToIcon()
        {
            // The path comes from the runtime class name, so an OutOfTimeRule maps to
            // "Rules/OutOfTimeRule", and renaming a subclass changes the path it asks for.
            return "Rules/" + GetType().Name;
        }
    }

    [Serializable]
    public class OutOfTimeRule : Rule
    {
        public bool hackyWayToDetermineIfItsWinningRule = false;
        
        public override int displayPriority { get { return 1; } }

        public float time = 5;
        private float startTime;

        public override void Initialize(Stats stats)
        {
            // RulesManager.Update later recomputes remainingTime from maxTime, so maxTime is the
            // value that drives the countdown.
            stats.maxTime = stats.remainingTime = time;
        }

        public override bool CheckRule(Stats stats)
        {
            return stats.remainingTime <= 0;
        }

        public override void ApplyStatsToConnector(Stats stats, GameplayStateConnector connector)
        {
            // This shows the elapsed time, which is maxTime minus remainingTime, rather than the
            // time left.
            connector.ShowTimer(stats.passedTime);
        }

        public override bool AllowsScoring()
        {
            return true;
        }

        public override bool ShowsPoints()
        {
            return false;
        }

        public override string GetTutorialDescription()
        {
            string prefix = hackyWayToDetermineIfItsWinningRule ? "Survive for <b>" : "You have <b>";
            if (time < 61)
            {
                return prefix + Mathf.CeilToInt(time) + "</b> seconds";
            }

            // CeilToInt yields an int, so / and % are integer operations: a time of 90 gives "1
            // minutes and 30 seconds", while 60.5 takes the branch above and reads 61 seconds.
            return prefix + Mathf.CeilToInt(time)/60 + "</b> minutes and <b>" + Mathf.CeilToInt(time)%60 + "</b> seconds";
        }

        public override string GetLoseDescription()
        {
            return "OUT OF TIME";
        }
    }
}
