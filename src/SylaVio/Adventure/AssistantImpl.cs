/*
 * Holds the assistant's queue of states and the reactive values that the presenter and the states
 * share. States are pushed before a run. The presenter pops the first one, and each SetNextState
 * pops the next into currentStateProperty, whose subscribers perform the switch. An empty queue
 * yields null, which the states read as the end of the run. The start and skip commands carry no
 * data; states subscribe to them to move forward.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.UI;


namespace SylaVio.Adventure
{
	[Serializable]
	public struct AssistantTalkData
	{
		public AudioClip audioClip;
		public string dialogText;

		public AssistantTalkData(AudioClip audioClip, string dialogText)
		{
			this.audioClip = audioClip;
			this.dialogText = dialogText;
		}
	}

	public class AssistantImpl : Assistant
	{
		private Queue<IState> states;
	    public ReactiveCommand startCommand { get; private set; }    
	    public ReactiveCommand skipStateCommand { get; private set; }
		public ReactiveProperty<string> dialogText { get; private set; }
		public ReactiveProperty<IState> currentStateProperty { get; private set; }

		public AssistantImpl()
		{
			states = new Queue<IState>();
			// Starts empty, so the presenter's subscription hides the dialog at once.
			dialogText = new ReactiveProperty<string>(string.Empty);
			currentStateProperty = new ReactiveProperty<IState>();
			startCommand = new ReactiveCommand();
			skipStateCommand = new ReactiveCommand();
		}

	    public ReactiveCommand GetSkipStateCommand()
	    {
	        return skipStateCommand;
	    }

		public ReactiveCommand GetStartCommand()
		{
			return startCommand;
		}

		public ReactiveProperty<IState> GetCurrentStateProperty()
		{
			return currentStateProperty;
		}

		public void SetDialogText(string value)
		{
			dialogText.Value = value;
		} 

		public void SetNextState()
		{
			// Setting null when the queue is empty still notifies subscribers, and that null ends
			// the run.
			currentStateProperty.Value = PopState();
		}

		public IState PopState()
		{
			// An empty queue returns null instead of letting Dequeue throw.
			if (states.Count == 0) {
				return null;
			}
			return states.Dequeue();
		}

		public void PushState(IState state)
		{
			states.Enqueue(state);
		}

		public void StartExecuteStates()
		{
			startCommand.Execute();
		}
	}
}
