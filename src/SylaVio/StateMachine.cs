/*
 * Drives a chain of IState objects as one coroutine-style enumerable. Each state is entered, then
 * run until it raises OnBeginExit. It is then left through the transition carried by that event,
 * whose Enter steps play while the next state begins. The loop ends only when an event carries a
 * null NextState.
 */
using System.Collections;

namespace SylaVio
{
    public class StateMachine
    {
        private IState state;
        private StateBeginExitEventArgs exitArgs;

        public StateMachine(IState initialState)
        {
            this.state = initialState;
        }

        public IEnumerable Execute()
        {
            IStateTransition transition = null;
            while (state != null)
            {
                state.OnBeginExit += HandleBeginExit;
                state.BeginEnter();
                if (transition != null)
                    foreach (object step in transition.Enter())
                        yield return step;
                state.EndEnter();

                IEnumerator execute = state.Execute().GetEnumerator();
                // Stops pulling the state's Execute as soon as an exit is requested, even mid-run.
                // If Execute finishes without one, the next loop idles frame by frame until the
                // event arrives.
                while (exitArgs == null && execute.MoveNext())
                    yield return execute.Current;
                while (exitArgs == null)
                    yield return null;

                StateBeginExitEventArgs args = exitArgs;
                transition = args.Transition;
                foreach (object step in transition.Exit())
                    yield return step;
                state.EndExit();
                // Unhooking after EndExit keeps a finished state from overwriting exitArgs while
                // its successor runs.
                state.OnBeginExit -= HandleBeginExit;

                state = args.NextState;
                exitArgs = null;
            }
        }

        private void HandleBeginExit(object sender, StateBeginExitEventArgs args)
        {
            exitArgs = args;
        }
    }
}
