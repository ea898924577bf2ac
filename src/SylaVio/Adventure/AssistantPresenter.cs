/*
 * Binds one AssistantImpl to the UI: the skip button drives skipStateCommand, dialog text fills
 * the label and toggles the dialog object, and a coroutine runs a StateMachine started from the
 * first queued state. BeginAssist uses the stored assistant, so SetAssistant must be called first.
 * Calling SetAssistant again disposes the old bindings and coroutine before making new ones.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using System;

namespace SylaVio.Adventure
{
	public class AssistantPresenter : MonoBehaviour {
		public GameObject dialogGO;
		public Text dialogLabel;
		public Button skipBbutton;

		private AssistantImpl assistant;
		private IDisposable skipDisposable;
		private IDisposable dialogTextDisposable;
		private StateMachine stateMachine;
		private Coroutine stateMachineCoroutine;

		public void SetAssistant(AssistantImpl assistant)
		{
			this.assistant = assistant;

			if (skipDisposable != null) {
				skipDisposable.Dispose();
			}

			skipDisposable = assistant
				.skipStateCommand
	            .BindTo(skipBbutton);

			if (dialogTextDisposable != null) {
				dialogTextDisposable.Dispose();
			}
			dialogTextDisposable = assistant.dialogText.Subscribe((value) => {
				// Empty text hides the whole dialog object rather than showing an empty box.
				dialogGO.SetActive(value.Length > 0);
				dialogLabel.text = value;
			});

			// The first state leaves the queue here, so later SetNextState calls begin with the
			// second state.
			var firstState = assistant.PopState();
			print("state: "+firstState);

			stateMachine = new StateMachine(firstState);
			// The coroutine is tied to this MonoBehaviour and stops if it is disabled or
			// destroyed, or when a new assistant is set.
			if (stateMachineCoroutine != null) {
				StopCoroutine (stateMachineCoroutine);
			}
			stateMachineCoroutine = StartCoroutine (stateMachine.Execute().GetEnumerator());
		}

		public void BeginAssist()
		{
			assistant.StartExecuteStates();
		}
	}
}
