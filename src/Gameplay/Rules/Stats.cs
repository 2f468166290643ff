/*
 * Limits and counters that the rules and RulesManager read and write while a level runs.
 */
namespace Gameplay.Rules
{
    public class Stats
    {
        public float maxTime;
        public float remainingTime;
        public float passedTime { get { return maxTime - remainingTime; } }
        public int remainingAmmo;
        public int maxAmmo;
        public int points;
        public int targetPoints;
        public int kills;
        public int targetKills;
        public int hp;
        public int remainingTargets;

        public bool killedForbiddenTarget;

        public void Clear()
        {
            // Every limit starts at its type's maximum and every counter at zero, so any limit
            // that no rule sets stays at its largest value. Because maxTime equals remainingTime
            // here, passedTime reads 0.
            maxTime = remainingTime = float.MaxValue;
            remainingAmmo = maxAmmo = int.MaxValue;
            points = 0;
            targetPoints = int.MaxValue;
            kills = 0;
            targetKills = int.MaxValue;
            hp = int.MaxValue;
            remainingTargets = 0;
            killedForbiddenTarget = false;
        }
    }
}
