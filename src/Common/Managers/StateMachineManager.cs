using System.Collections.Generic;
using Common.Managers.States;

namespace Common.Managers
{
    /// <summary>
    /// A stack of states. Only the top one, currentState, is updated each frame; the ones below it
    /// are frozen. A state is on the stack before its StartState runs.
    /// </summary>
    public class StateMachineManager : Manager
    {
        List<State> stack = new List<State>();

        public State currentState
        {
            get { return stack.Count > 0 ? stack[stack.Count - 1] : null; }
        }

        /// <summary>
        /// The top state, if any, finishes and leaves; T starts in its place.
        /// </summary>
        public void SetState<T>(StartParameter parameter = null) where T : State
        {
            if (currentState != null)
            {
                State top = currentState;
                stack.RemoveAt(stack.Count - 1);
                top.FinishState();
            }
            Begin<T>(parameter);
        }

        /// <summary>
        /// The top state freezes and T starts above it.
        /// </summary>
        public void PushState<T>(StartParameter parameter = null) where T : State
        {
            if (currentState != null)
            {
                currentState.FreezeState();
            }
            Begin<T>(parameter);
        }

        /// <summary>
        /// The top state finishes and leaves; the one below, if any, unfreezes.
        /// </summary>
        public void PopState()
        {
            if (currentState == null)
            {
                return;
            }
            State top = currentState;
            stack.RemoveAt(stack.Count - 1);
            top.FinishState();
            if (currentState != null)
            {
                currentState.UnfreezeState();
            }
        }

        /// <summary>
        /// Pops while the top state is not a T, so the stack empties when there is none.
        /// </summary>
        public void PopStatesUntil<T>() where T : State
        {
            while (currentState != null && !(currentState is T))
            {
                PopState();
            }
        }

        public bool IsCurrentStateA<T>() where T : State
        {
            return currentState is T;
        }

        void Begin<T>(StartParameter parameter) where T : State
        {
            State state = FindObjectOfType<T>();
            stack.Add(state);
            state.StartState(parameter);
        }

        void Update()
        {
            if (currentState != null)
            {
                currentState.UpdateState();
            }
        }
    }
}
