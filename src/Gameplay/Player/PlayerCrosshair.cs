/*
 * Fades the crosshair image and the current weapon's scope lens in and out, and keeps the
 * crosshair anchored over the on-screen position of the weapon's arrow spawn point.
 * SetCrosshairVisible records a fade target, and Update interpolates alpha toward it after a
 * delay. Timing uses realtimeSinceStartup, so fades keep running while the time scale is changed.
 */
using Gameplay.Rules;
using Common.Managers;
using UnityEngine;
using UnityEngine.UI;

namespace Gameplay.Player
{
    public class PlayerCrosshair : MonoBehaviour
    {
        public Image crosshairImage;
        public Sprite[] crosshairLevels;
        public RectTransform crosshairRect;
        public bool enableGUICrosshair = true;
        /// <summary>
        /// Indexed by WeaponLevel minus one. Null entries are allowed and mean that weapon has no
        /// lens to fade.
        /// </summary>
        public ScopeLens[] scopeLens; //Set the size to be the same as the number of weapons

        private float lastFadeStart;
        private float currentAlpha;
        /// <summary>
        /// The alpha at the moment the current fade started, used as the start point of the Lerp.
        /// </summary>
        private float lastTargetAlpha;
        private float targetAlpha;

        private float currentFadeDelay;
        private float currentFadeDuration;

        public float fadeInDelay = 0.5f;
        public float fadeInDuration = 0.5f;
        public float fadeOutDelay = 0.5f;
        public float fadeOutDuration = 0.5f;

        private PlayerWeapon playerWeapon;

        private void Start()
        {
            playerWeapon = GetComponent<PlayerWeapon>();
            SetCrosshairVisible(false, true);
        }

        private void Update()
        {

            // Once a fade completes, Lerp returns exactly targetAlpha, so per-frame fade work
            // stops.
            if (currentAlpha != targetAlpha)
            {
                UpdateCrosshairAlphaFade();
            }

            // Position updates run only while any part of the crosshair is visible.
            if (currentAlpha > 0)
            {
                UpdateCrosshairPositionFromScope();
            }
        }

        private void OnEnable()
        {
            // Re-enabling the component makes the crosshair start from fully transparent.
            // targetAlpha is not reset, so an unfinished fade-in carries on from zero.
            currentAlpha = 0;
        }

        private void UpdateCrosshairAlphaFade()
        {
            // Example: fade in with a 0.5 s delay and 0.5 s duration. At 0.75 s after the start,
            // delayPassed is 0.25, factor is 0.5, and alpha from 0 toward 1 is 0.5.
            float delayPassed = Mathf.Max(0, Time.realtimeSinceStartup - lastFadeStart - currentFadeDelay);
            float factor = Mathf.Clamp(delayPassed / currentFadeDuration, 0, 1);
            float alpha = Mathf.Lerp(lastTargetAlpha, targetAlpha, factor);
            currentAlpha = alpha;
            SetCrosshairAlpha(currentAlpha);
        }

        private void UpdateCrosshairPositionFromScope()
        {
            //calculate where to show crosshair based on weapon-arrow direction
            Vector3 weaponArrowScreenPoint = playerWeapon.arrowSpawnTransform.position;
            // A viewport point lies between 0 and 1 inside the screen, which matches RectTransform
            // anchor space. Setting both anchors to the same value pins the crosshair to that
            // point.
            Vector2 crosshairScreenPoint = Camera.main.WorldToViewportPoint(weaponArrowScreenPoint);
            crosshairRect.anchorMax = crosshairRect.anchorMin = crosshairScreenPoint;
        }

        private void SetCrosshairAlpha(float alpha)
        {
            //set new alpha to crosshair
            if (enableGUICrosshair)
            {
                // Only alpha changes here. The tint is always set to white.
                crosshairImage.color = new Color(1, 1, 1, alpha);
            }

            //set new alpha to ScopeLens image overlay
            if(scopeLens[MonoBehaviourSingleton<GlobalConfig>.get.WeaponLevel - 1] != null)
            {
                scopeLens[MonoBehaviourSingleton<GlobalConfig>.get.WeaponLevel - 1].SetScopeOpacity(alpha);
            }
        }

        public void SetCrosshairVisible(bool visible, bool immediate = false)
        {
            // The local targetAlpha shadows the field. The field is written below through
            // this.targetAlpha.
            float targetAlpha = visible ? 1 : 0;

            currentFadeDuration = visible ? fadeInDuration : fadeOutDuration;
            currentFadeDelay = visible ? fadeInDelay : fadeOutDelay;

            if (immediate)
            {
                // An immediate change sets every alpha field to the target, so Update has no fade
                // left to run.
                currentAlpha = lastTargetAlpha = this.targetAlpha = targetAlpha;
                SetCrosshairAlpha(targetAlpha);
            }
            else
            {
                // A new fade starts from the current alpha, so reversing halfway through a fade
                // does not make the crosshair jump.
                lastTargetAlpha = currentAlpha;
                this.targetAlpha = targetAlpha;
                lastFadeStart = Time.realtimeSinceStartup;
            }
        }
    }
}
