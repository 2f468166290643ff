/*
 * Drives the first-person weapon's Animator through the "Aim", "Visible", "Reload", "Shoot Reload"
 * and "Multishot" parameters and the "Shoot" and "Reset" triggers, and uses a legacy Animation
 * clip for the weapon-level-1 reload. ammoLeft is a negative counter: a reload or a multishot
 * switch sets it to minus the magazine size, and each multishot Shoot adds one. When it reaches
 * zero, InformShootDone plays the level-1 reload clip. Both components are found lazily among the
 * children and cached, and UpdateAnimator replaces the cached Animator when the weapon object
 * changes.
 */
using Common.Managers;
using UnityEngine;
using System.Linq;

namespace Gameplay.Player
{
	public class PlayerWeaponAnimator : MonoBehaviour
	{
		Animator foundAnimator;
		Animation foundAnimation;

		public int ammoMag = 1;
		private int gunIndex = 1;
		/// <summary>
		/// Shot counter mirrored into "Shoot Reload": after InformReloadDone it is -6, and six
		/// multishot Shoot calls bring it to 0.
		/// </summary>
		private int ammoLeft = -1;

		Animator animator
		{
			get
			{
				// A null cache, which includes a destroyed component since Unity compares those
				// equal to null, triggers a fresh search among the children.
				if (foundAnimator == null)
				{
					foundAnimator = gameObject.GetComponentInChildren<Animator> ();
				}

				return foundAnimator;
			}
			set{ }
		}

		Animation coltReloadAnimation {
			get {
				if (foundAnimation == null) {
					foundAnimation = gameObject.GetComponentInChildren<Animation> ();
				}
				return foundAnimation;
			}
		}

		public void Reset ()
		{
			// Order matters: "Reload" and "Shoot Reload" are cleared, aim is dropped and the
			// weapon is shown before the "Reset" trigger fires, and the speed set by
			// EnableDyingSpeed goes back to 1.
			InformShootDone ();
			Unaim ();
			ShowWeapon ();

            if (MonoBehaviourSingleton<GlobalConfig>.get.WeaponLevel == 1)
            {
                RestartReloadAnimation();
            }

			animator.SetTrigger ("Reset");
			animator.speed = 1;
		}

		public void EnableDyingSpeed()
		{
			// Undoes slow motion for the arms: a time scale of 0.25 gives speed 4, and the 0.001
			// floor keeps a zero time scale from dividing by zero (speed 1000).
			animator.speed = 1 / Mathf.Max (0.001f, Common.Utils.TimeScaleHelper.value);
		}

		public bool ReadyForAim ()
		{
            return animator.GetInteger("Shoot Reload") == -1 || animator.GetInteger("Reload") == -1;
		}

		public void Aim ()
		{
			animator.SetBool ("Aim", true);
		}

		public void Unaim ()
		{
			animator.SetBool ("Aim", false);
		}

		public bool ReadyToShoot ()
		{
			return animator.GetCurrentAnimatorStateInfo (0).IsName ("aiming scope") || 
				animator.GetCurrentAnimatorStateInfo (0).IsName ("aiming");
		}

		public bool CanApplyZoomIn ()
		{
			return animator.GetCurrentAnimatorStateInfo (0).IsName ("aiming scope") ||
				animator.GetCurrentAnimatorStateInfo (0).IsName ("aim_SCOPE") ||
				animator.GetCurrentAnimatorStateInfo (0).IsName ("aim") ||
				animator.GetCurrentAnimatorStateInfo (0).IsName ("aiming");	
		}

		public void Shoot ()
		{
            if (MonoBehaviourSingleton<GlobalConfig>.get.WeaponLevel == 4)
            {
                animator.SetBool("ShootDone", true);
            }

			// With no "Multishot" parameter every shot sets "Reload" to 1. With it, "Reload" is
			// set in single-shot mode, or in multishot mode only when "Shoot Reload" still holds 0
			// from the previous shot.
			if (HasParameter ("Multishot", animator)) {
				if (animator.GetInteger ("Shoot Reload") == 0 && animator.GetBool ("Multishot")) {
					animator.SetInteger ("Reload", 1);
				} else if (!animator.GetBool ("Multishot")) {
					animator.SetInteger ("Reload", 1);
				}
			} else {
				animator.SetInteger ("Reload", 1);
			}
			
			animator.SetTrigger ("Shoot");

			// The counter moves only after the trigger, so the check above saw the previous shot's
			// value. Without a "Multishot" parameter, "Shoot Reload" is forced to 0.
			if (HasParameter ("Multishot", animator)) {
				if (animator.GetBool ("Multishot")) {
					ammoLeft++;
				}
				animator.SetInteger ("Shoot Reload", ammoLeft);
			} else {
				animator.SetInteger ("Shoot Reload", 0);
			}
		}

		public void ShowWeapon ()
		{
			animator.SetBool ("Visible", true);
		}

		public void HideWeapon ()
		{
			animator.SetBool ("Visible", false);
		}

		public void InformShootDone ()
		{
			// -1 for "Reload" is one of the values ReadyForAim accepts. Level 1 parks "Shoot
			// Reload" at -6, levels 2 and 3 use -1, and other levels leave it unchanged.
			animator.SetInteger ("Reload", -1);

            if (MonoBehaviourSingleton<GlobalConfig>.get.WeaponLevel == 1)
            {
                if (ammoLeft == 0)
                {
                    PlayReloadAnimation();
                }
                animator.ResetTrigger("Shoot");
                animator.SetInteger("Shoot Reload", -6);    
            }
            if (MonoBehaviourSingleton<GlobalConfig>.get.WeaponLevel == 2 || MonoBehaviourSingleton<GlobalConfig>.get.WeaponLevel == 3)
            {
                animator.SetInteger("Shoot Reload", -1);  
            }
		}

		public void InformReloadDone ()
		{
			// Magazine size is fixed at 6 here regardless of the inspector value, so ammoLeft
			// becomes -6.
			ammoMag = 6;
			ammoLeft = -ammoMag;
			animator.SetInteger ("Reload", -1);
			animator.SetInteger ("Shoot Reload", ammoLeft);
		}

		public void SetMultishot (bool isMultiShot)
		{
			animator.SetBool ("Multishot", isMultiShot);
			ammoMag = 6;
			ammoLeft = -ammoMag;
			if (isMultiShot) {
				animator.SetInteger ("Shoot Reload", ammoLeft);
			} else {
				animator.SetInteger ("Shoot Reload", -1);
			}
		}

		public void UpdateAnimator (GameObject weapon)
		{
			foundAnimator = weapon.GetComponentInChildren<Animator> ();
		}

		public static bool HasParameter (string paramName, Animator animator)
		{
			// Linear scan by exact name; returns false when no controller parameter matches.
			foreach (AnimatorControllerParameter param in animator.parameters) {
				if (param.name == paramName) 
					return true;
			}
			return false;
		}

		public void PlayReloadAnimation ()
		{
			// Plays the "armsWeaponReload" clip forward and resets the counter to -6. Clearing
			// "Shoot" drops any trigger that was queued.
			coltReloadAnimation ["armsWeaponReload"].speed = 1;
			coltReloadAnimation.Play ();
			ammoLeft = -6;
			animator.ResetTrigger ("Shoot");
		}

		public void RestartReloadAnimation ()
		{
			// Starts the clip with speed -1 and time 0; Reset calls this for weapon level 1.
			coltReloadAnimation.Play ();
			coltReloadAnimation ["armsWeaponReload"].speed = -1;
			coltReloadAnimation ["armsWeaponReload"].time = 0;
		}
	}
}
