using UnityEngine;

namespace Common.Managers.States
{
    /// <summary>
    /// One screen or phase of the game, driven by StateMachineManager.
    /// </summary>
    public class State : MonoBehaviour
    {
        public virtual void StartState(StartParameter parameter)
        {
        }

        /// <summary>
        /// Called each frame while this state is on top of the stack.
        /// </summary>
        public virtual void UpdateState()
        {
        }

        /// <summary>
        /// Another state was pushed over this one.
        /// </summary>
        public virtual void FreezeState()
        {
        }

        /// <summary>
        /// The state pushed over this one was popped.
        /// </summary>
        public virtual void UnfreezeState()
        {
        }

        public virtual void FinishState()
        {
        }
    }
}
