using UnityEngine;

namespace Common.Utils
{
    public enum EaseType
    {
        OutBack
    }

    public static class Easing
    {
        const float backOvershoot = 1.70158f;

        /// <summary>
        /// Eases from from to to as t goes from 0 to 1; OutBack overshoots the end a little before
        /// settling on it. With clamp, t outside 0..1 is held at its bound.
        /// </summary>
        public static float Ease(EaseType type, float from, float to, float t, bool clamp)
        {
            if (clamp)
            {
                t = Mathf.Clamp01(t);
            }
            float p = t - 1;
            float eased = 1 + (backOvershoot + 1) * p * p * p + backOvershoot * p * p;
            return from + (to - from) * eased;
        }
    }
}
