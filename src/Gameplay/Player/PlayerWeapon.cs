/*
 * Rotates the current weapon's transform toward a target rotation clamped to min/max pitch and yaw
 * bounds, easing toward it each frame. Input calls RotateFor with per-frame deltas, and
 * WaitAndRotateToStart later sets the target back to zero. The weapon is chosen by WeaponLevel
 * minus one, and its child named "arrowSpawn" is exposed for shooting and crosshair placement.
 * UpdateArrowSpawnTransform must run again whenever the weapon level changes.
 */
using System.Collections;
using Common.Utils;
using Common.Managers;
using UnityEngine;

namespace Gameplay.Player
{
    public class PlayerWeapon : MonoBehaviour
    {
        [Header("Rotation bounds for rotating weapon")]
        public Vector2 minWeaponRotation = new Vector2(-30, -30);
        public Vector2 maxWeaponRotation = new Vector2(30, 30);
        /// <summary>
        /// One entry per weapon level. Level 1 uses index 0.
        /// </summary>
        public Transform[] weaponTransform;

        /// <summary>
        /// Stored in the 0..360 form produced by ClampAngle.
        /// </summary>
        private Vector3 targetEuler;
        public Transform arrowSpawnTransform { get; private set; }

        private void Awake()
        {
            //find arrow spawn transform in the weapon's children by name and set our property that we will use when spawning arrow
            arrowSpawnTransform = weaponTransform[MonoBehaviourSingleton<GlobalConfig>.get.WeaponLevel - 1].FindChildRecursively("arrowSpawn");
            if (arrowSpawnTransform == null)
            {
                throw new System.Exception("Couldn't find arrowBONE child in weapon!");
            }
        }

        private void Update()
        {
            if (weaponTransform[MonoBehaviourSingleton<GlobalConfig>.get.WeaponLevel - 1] != null)
            {
                UpdateCurrentRotation();
            }
        }

        private void UpdateCurrentRotation()
        {
            //directly update current bones rotation, we are using euler angles here because
            //current bone rotation can have any rotation different from 0 at start
            Vector3 currentEuler = weaponTransform[MonoBehaviourSingleton<GlobalConfig>.get.WeaponLevel - 1].localEulerAngles;
            // The step is proportional to the remaining angle, so motion eases out. Example: 20
            // degrees left, weaponSmoothSpeed 5 and deltaTime 0.02 give a 2 degree step.
            Vector2 deltaAngle = new Vector2(
                Mathf.Abs(Mathf.DeltaAngle(currentEuler.x, targetEuler.x)),
                Mathf.Abs(Mathf.DeltaAngle(currentEuler.y, targetEuler.y))
                );
            deltaAngle *= Time.deltaTime * MonoBehaviourSingleton<GlobalConfig>.get.weaponSmoothSpeed;
            currentEuler.x = Mathf.MoveTowardsAngle(currentEuler.x, targetEuler.x, deltaAngle.x);
            currentEuler.y = Mathf.MoveTowardsAngle(currentEuler.y, targetEuler.y, deltaAngle.y);
            weaponTransform[MonoBehaviourSingleton<GlobalConfig>.get.WeaponLevel - 1].localEulerAngles = currentEuler;
        }

        public void RotateFor(Vector2 pixelDiff)
        {
            // A vertical drag tilts the weapon around its x axis, with the sign flipped. A
            // horizontal drag turns it around the y axis.
            Vector3 rotationDelta = new Vector3(-pixelDiff.y, pixelDiff.x, 0);
            // The delta is added to the current angles, not the previous target, so the new target
            // is counted from where the weapon is now.
            RotateTo(weaponTransform[MonoBehaviourSingleton<GlobalConfig>.get.WeaponLevel - 1].localEulerAngles + rotationDelta);
        }

        public void WaitAndRotateToStart()
        {
            StartCoroutine(WaitAndRotateToStartCoroutine(0.5f));
        }

        private IEnumerator WaitAndRotateToStartCoroutine(float delay)
        {
            yield return new WaitForSeconds(delay);
            RotateTo(Vector3.zero);
        }

        private void RotateTo(Vector3 euler)
        {
            euler.x = ClampAngle(euler.x, minWeaponRotation.x, maxWeaponRotation.x);
            euler.y = ClampAngle(euler.y, minWeaponRotation.y, maxWeaponRotation.y);
            targetEuler = euler;
        }

        private float ClampAngle(float angle, float from, float to)
        {
            // accepts e.g. -80, 80
            if (angle > 180.0f) angle -= 360.0f;
            angle = Mathf.Clamp(angle, from, to);
            if (angle < 0.0f) angle = 360.0f + angle;
            return angle;
        }

        /// <summary>
        /// get a value from -1 to 1
        /// </summary>
        public float GetCurrentXRotationFactor()
        {
            float angle = Mathf.DeltaAngle(0.0f, weaponTransform[MonoBehaviourSingleton<GlobalConfig>.get.WeaponLevel - 1].localEulerAngles.x);
            // Negative angles are divided by the minimum bound and positive ones by the maximum,
            // so each side reaches 1 in size at its own limit. For example, -15 with a minimum of
            // -30 gives -0.5.
            float limit = angle < 0 ? minWeaponRotation.x : maxWeaponRotation.x;
            return angle / Mathf.Abs(limit);
        }

        public float GetCurrentYRotationFactor()
        {
            float angle = Mathf.DeltaAngle(0.0f, weaponTransform[MonoBehaviourSingleton<GlobalConfig>.get.WeaponLevel - 1].localEulerAngles.y);
            float limit = angle < 0 ? minWeaponRotation.y : maxWeaponRotation.y;
            return angle / Mathf.Abs(limit);
        }

        public void UpdateArrowSpawnTransform()
        {
            // Unlike Awake, this does not throw when the child is missing. It leaves the property
            // null instead.
            arrowSpawnTransform = weaponTransform[MonoBehaviourSingleton<GlobalConfig>.get.WeaponLevel - 1].FindChildRecursively("arrowSpawn");
        }
    }
}
