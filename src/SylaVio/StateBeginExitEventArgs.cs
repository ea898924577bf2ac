/*
 * Event data for a state that begins to exit: the next state and the transition to run, both fixed
 * at construction.
 */
using System;

namespace SylaVio
{
    public class StateBeginExitEventArgs : EventArgs
    {
        public IState NextState { get; private set; }
        public IStateTransition Transition { get; private set; }

        public StateBeginExitEventArgs(IState nextState, IStateTransition transition)
        {
            this.NextState = nextState;
            this.Transition = transition;
        }
    }
}
