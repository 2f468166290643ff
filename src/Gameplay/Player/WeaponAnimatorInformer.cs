/*
 * Relays weapon animation state changes to the PlayerWeaponAnimator above the Animator, so that a
 * state can report a finished shot or reload when it is entered, left, or both. Unity calls
 * OnStateEnter and OnStateExit, and both pass the mode chosen in the inspector to Inform.
 */
using UnityEngine;
using System;

namespace Gameplay.Player {
    public class WeaponAnimatorInformer : StateMachineBehaviour
    {
        public enum InformMode
        {
            NONE,
            SHOOT_DONE,
            RELOAD_DONE
        }

        public InformMode informOnEnter = InformMode.NONE;
        public InformMode informOnExit = InformMode.NONE;

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            Inform(animator, this.informOnEnter);
        }

        // OnStateExit is called when a transition ends and the state machine finishes evaluating this state
        override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            Inform(animator, this.informOnExit);
        }

        private void Inform(Animator animator, InformMode mode)
        {
            // The lookup and the throw happen even for NONE, so any state using this behaviour
            // needs a PlayerWeaponAnimator on the Animator's GameObject or one of its parents.
            PlayerWeaponAnimator playerWeaponAnimator = animator.gameObject.GetComponentInParent<PlayerWeaponAnimator>();
            if (playerWeaponAnimator == null)
                throw new Exception("Couldn't find PlayerWeaponAnimator!");

            if(mode == InformMode.SHOOT_DONE)
                playerWeaponAnimator.InformShootDone();
            if (mode == InformMode.RELOAD_DONE)
                playerWeaponAnimator.InformReloadDone();
        }
    }
}
