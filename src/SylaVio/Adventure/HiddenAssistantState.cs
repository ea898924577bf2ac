/*
 * The assistant's hidden state. Entering it clears the dialog text and fires the hide trigger. The
 * start command pops the next state, and so does skip through the base subscription. On exit it
 * swaps hide for show so the following state appears. BeginEnter stores the Animator that EndExit
 * later uses, so it must run first.
 */
using UnityEngine;
using System;
using UniRx;

namespace SylaVio.Adventure
{
	public class HiddenAssistantState : BaseAssistantState
	{
		#region Implementation

		public HiddenAssistantState(Assistant assistant, GameObject gameObject) : base(assistant, gameObject)
		{
		}

		public override void BeginEnter()
		{
			assistant.SetDialogText(string.Empty);
			animator = gameObject.GetComponent<Animator>();
			animator.SetTrigger("hide");
		}

		public override void EndEnter()
		{
			startDisposable = assistant
				.GetStartCommand()
				.Subscribe((_) => {
					assistant.SetNextState();
				});

			base.EndEnter();
		}

		public override void EndExit()
		{
			if (startDisposable != null) {
				startDisposable.Dispose();
			}

			base.EndExit();

			// Resetting a pending hide stops it from firing after show and hiding the assistant
			// again.
			animator.ResetTrigger("hide");
			animator.SetTrigger("show");
		}

		#endregion

		#region private

		IDisposable startDisposable;
		Animator animator;

		#endregion
	}
}
