/*
 * Turns a press-drag-release on the screen into aiming and shooting. A press that starts inside
 * the allowed screen region begins aiming, as long as there is ammo and the animator is ready.
 * While the press is held, the drag offset from the start point turns the weapon, with time-based
 * shake added. Releasing the press, or holding it past the end of the shake curve, ends the aim,
 * sends the weapon back to its rest rotation and fires if the animator is ready. Mouse button 0 is
 * used for both mouse and touch.
 */
using Common.Managers.Audio;
using Common.Utils;
using Common.Managers;
using UnityEngine;
using UnityEngine.UI;

namespace Gameplay.Player
{
    public class PlayerInput : MonoBehaviour
    {
        [Header("Touch start bounds (percent)")]
        public Vector2 touchStartMin = new Vector2(0.1f, 0.1f);
        public Vector2 touchStartMax = new Vector2(0.9f, 0.9f);
        public AnalogController analog;

        private float autoShootAfter;
        /// <summary>
        /// Holds a value only while a press is active.
        /// </summary>
        private Vector2? touchStart;
        private float touchStartTime;

        private Player player;
        private PlayerWeapon weapon;
        private PlayerWeaponAnimator weaponAnimator;
        private PlayerCrosshair playerCrosshair;

        private bool inputBlock;
        private bool touching;

        public bool IsTouching()
        {
            return touching;
        }

        private void Awake()
        {
            analog.gameObject.SetActive(false);
            player = GetComponent<Player>();
            weapon = GetComponent<PlayerWeapon>();
            weaponAnimator = GetComponent<PlayerWeaponAnimator>();
            playerCrosshair = GetComponent<PlayerCrosshair>();

            touching = false;
            inputBlock = false;

            // The auto-shoot limit is the time of the last key on the shake curve. For example, if
            // that key is at 3 s, a hold of just over 3 s fires automatically.
            Keyframe lastWeaponShakeKeyframe = MonoBehaviourSingleton<GlobalConfig>.get.weaponShakeFactorByTime.keys[MonoBehaviourSingleton<GlobalConfig>.get.weaponShakeFactorByTime.keys.Length - 1];
            autoShootAfter = lastWeaponShakeKeyframe.time;
        }

        public void Reset()
        {
            inputBlock = false;
            touching = false;
            touchStart = null;
            playerCrosshair.SetCrosshairVisible(false, false);
        }

        private void Update()
        {
            if (!inputBlock)
            {
                UpdateTouch();
            }
        }
        
        private void UpdateTouch()
        {
            // With no ammo, all touch handling stops, including for a press that is already
            // active.
            if (!player.HasAmmo())
            {
                //wait for reload
                return;
            }

            if (!touching)
            {
                if (weaponAnimator.ReadyForAim() && IsCorrectTouchDown())
                {
                    PerformTouchStart();
                    weaponAnimator.Aim();
                    // Weapon level 1 aims without a crosshair. Only higher levels show it.
                    if (MonoBehaviourSingleton<GlobalConfig>.get.WeaponLevel > 1)
                    {
                        playerCrosshair.SetCrosshairVisible(true);
                    }
                    touching = true;
                }
            }
            else
            {
                bool pointerIsUp = IsCorrectTouchUp();
                // Uses scaled Time.time, so a slowed time scale also delays the automatic shot.
                bool ranOutOfTime = Time.time > touchStartTime + autoShootAfter;
                bool endTouch = pointerIsUp || ranOutOfTime;
                if (!endTouch)
                {
                    PerformTouchContinue();
                }
                else
                {
                    PerformTouchEnd();
                    weaponAnimator.Unaim();
                    if (MonoBehaviourSingleton<GlobalConfig>.get.WeaponLevel > 1)
                    {
                        playerCrosshair.SetCrosshairVisible(false, false);
                    }
                    //we need to sure that the weapon is ready to use (not being rewinded, etc)
                    if (weaponAnimator.ReadyToShoot())
                    {
                        PerformShoot();
                    }
                    touching = false;
                }
            }
        }

        private bool IsCorrectTouchDown()
        {
            if (Input.GetMouseButtonDown(0))
            {
                Vector2 touchPos = Input.mousePosition;
                if (TouchStartCorrect(touchPos))
                {
                    return true;
                }
            }

            return false;
        }

        private bool TouchStartCorrect(Vector2 touchPos)
        {
            // The position checked is read straight from Input.mousePosition.
            Vector2 touchFactor = GetFactorTouchPos(Input.mousePosition);
            return touchFactor.x > touchStartMin.x && touchFactor.x < touchStartMax.x
                && touchFactor.y > touchStartMin.y && touchFactor.y < touchStartMax.y;
        }

        private bool IsCorrectTouchUp()
        {
            return Input.GetMouseButtonUp(0);
        }

        private void PerformTouchStart()
        {
            touchStart = Input.mousePosition;
            touchStartTime = Time.time;
            analog.gameObject.SetActive(true);
            analog.SetPosition(touchStart.Value);
        }

        private void PerformTouchContinue()
        {
            // The offset is measured from the fixed start point, not from the previous frame. A
            // held drag therefore keeps turning the weapon each frame, like an analog stick.
            Vector2 rawTouchDiff = (Vector2)Input.mousePosition - touchStart.Value;
            analog.SetFingerOffset(rawTouchDiff);

            //calculate pixel diff, take screen dpi into account
            Vector2 pixelDiff = rawTouchDiff / Screen.dpi;
            
            //calculate weapon rotation, use weapon rotation speed
            //also use weapon shake factor to shake weapon
            Vector2 rotationDelta = pixelDiff * MonoBehaviourSingleton<GlobalConfig>.get.rotationSpeed + GetCurrentShakeFactor();
            
            //send the new rotation to the weapon
            weapon.RotateFor(rotationDelta);
        }

        private Vector2 GetCurrentShakeFactor()
        {
            float touchPassedTime = Time.time - touchStartTime;

            float perlinSpeed = MonoBehaviourSingleton<GlobalConfig>.get.weaponShakeFactorByTime.Evaluate(touchPassedTime);
            float maxShakeSize = MonoBehaviourSingleton<GlobalConfig>.get.weaponMaxShakeSize;

            // The sample point moves faster as the curve value grows, so the shake speeds up the
            // longer the press is held.
            float x = touchPassedTime * perlinSpeed;

            //get perlin shake factor
            Vector2 perlin = new Vector2(Mathf.PerlinNoise(x, 0), Mathf.PerlinNoise(0, x));
            // Maps Perlin output from 0..1 to -1..1, so the shake is centred on zero.
            perlin = perlin * 2 - Vector2.one;
            // The curve value scales both the speed and the size of the shake. Where the curve is
            // 0, there is no shake at all.
            perlin *= perlinSpeed * maxShakeSize;

            return perlin;
        }

        private Vector2 GetFactorTouchPos(Vector2 touchPos)
        {
            // Example: on a 1000x500 screen, a press at (100, 250) gives (0.1, 0.5).
            return new Vector2(touchPos.x / Screen.width, touchPos.y / Screen.height);
        }

        private void PerformTouchEnd()
        {
            touchStart = null;
            analog.gameObject.SetActive(false);
            // Each release schedules a return to the rest rotation after a 0.5 s delay.
            weapon.WaitAndRotateToStart();
        }

        private void PerformShoot()
        {
            player.Shoot();
        }
    }
}
