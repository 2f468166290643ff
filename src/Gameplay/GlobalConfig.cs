using Common.Managers;
using UnityEngine;

namespace Gameplay
{
    /// <summary>
    /// Tuning shared by the player, the shop and the pause screen. The defaults are weapon 1's,
    /// as the shop sets them when weapon 1 is equipped.
    /// </summary>
    public class GlobalConfig : MonoBehaviourSingleton<GlobalConfig>
    {
        /// <summary>
        /// The equipped weapon, from 1 (Colt) to 4 (shotgun).
        /// </summary>
        public int WeaponLevel = 1;
        public float arrowShootPower = 80;
        public AnimationCurve weaponShakeFactorByTime = AnimationCurve.EaseInOut(4.61f, 0.01f, 7.98f, 0.996f);
        public float weaponMaxShakeSize = 0.5f;
        /// <summary>
        /// Degrees of weapon turn per inch of drag; the pause screen's sensitivity slider.
        /// </summary>
        public float rotationSpeed = 20;
        public float weaponSmoothSpeed = 8;
        public float dieTimeScale = 0.25f;
        public int minPointsToDoubleBlood = 50;
        public float beforeSuccessWaitDuration = 1.5f;
        public float beforeFailureWaitDuration = 1.5f;
    }
}
