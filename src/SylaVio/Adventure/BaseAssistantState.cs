/*
 * Base behaviour for assistant states. When entry ends, the state subscribes to the skip command
 * and to changes of the assistant's current state, and raises OnBeginExit with the target state
 * and a transition for whatever drives the states. A skip pops the next queued state, and that
 * change comes back through the second subscription as a request for a 0.5-second delayed
 * transition. Both subscriptions are disposed on exit and before they are made again, so a state
 * reacts only between EndEnter and EndExit.
 */
using System;
using System.Collections;
using UniRx;
using UnityEngine;

namespace SylaVio.Adventure
{
	public class BaseAssistantState : IBaseState<StateBeginExitEventArgs>, IState
	{
		#region Interface

		public event EventHandler<StateBeginExitEventArgs> OnBeginExit;
		public virtual void BeginEnter()
		{
		}

		public virtual void EndEnter()
		{
			if (skipDisposable != null) {
				skipDisposable.Dispose();
			}
			if (currentStateDisposable != null) {
				currentStateDisposable.Dispose();
			}


			skipDisposable = assistant
				.GetSkipStateCommand()
				.ObserveOnMainThread()
				.Subscribe ((_) => {
					assistant.SetNextState();
				});

			currentStateDisposable = assistant
				.GetCurrentStateProperty()
				.ObserveOnMainThread()
				.Subscribe ((state) => {
					// Ignores a value equal to this state, so a state never transitions to itself.
					if (state == this) return;
					// A null state means the queue is exhausted. Non-hidden states switch straight
					// to a fresh hidden state; a hidden state stays as it is.
					if (state == null && this.GetType() != typeof (HiddenAssistantState)) {
						var transition = new SimpleTransition();
						var hiddenState = new HiddenAssistantState(assistant, gameObject);
						var eventArgs = new StateBeginExitEventArgs(hiddenState, transition);
						// OnBeginExit is invoked without a null check, so a handler must be
						// attached before the state is entered.
						OnBeginExit(this, eventArgs);
					} else if (state != null) {
						var transition = new DelayedTransition(0.5f);
						var eventArgs = new StateBeginExitEventArgs(state, transition);
						OnBeginExit(this, eventArgs);
					}
				});
		}

		public virtual IEnumerable Execute()
		{
			// The default body waits one frame and ends.
			yield return null;
		}

		public virtual void EndExit()
		{
			if (skipDisposable != null) {
				skipDisposable.Dispose();
			}
			if (currentStateDisposable != null) {
				currentStateDisposable.Dispose();
			}
		}

		#endregion

		#region Properties

		protected Assistant assistant;
		/// <summary>
		/// The object carrying the assistant's Animator and AudioSource, which the strategy passes
		/// in as the presenter's GameObject.
		/// </summary>
		protected GameObject gameObject;

		#endregion

		#region public

		public BaseAssistantState(Assistant assistant, GameObject gameObject)
		{
			this.assistant = assistant;
			this.gameObject = gameObject;
		}

		#endregion

		#region private

		IDisposable skipDisposable;
		IDisposable currentStateDisposable;

		#endregion
	}
}
