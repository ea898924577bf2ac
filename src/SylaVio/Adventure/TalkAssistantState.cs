/*
 * One line of assistant speech. Entering it sets the show and talk triggers, plays the clip, shows
 * its text, and starts a timer as long as the clip that switches the animator to idle. Exiting
 * stops the audio, clears the text, drops the timer if it is still pending and resets the triggers
 * so none carries into the next state. BeginEnter fetches the AudioSource and Animator, so it must
 * run before EndEnter.
 */
using UnityEngine;
using UniRx;
using System;

namespace SylaVio.Adventure
{
	public class TalkAssistantState : BaseAssistantState
	{
		#region Implementation

		public TalkAssistantState(AssistantTalkData talkData, Assistant assistant, GameObject gameObject) : base(assistant, gameObject)
		{
			this.audioClip = talkData.audioClip;
			this.text = talkData.dialogText;
		}

		public override void BeginEnter()
		{
			audioSource = gameObject.GetComponent<AudioSource>();
			animator = gameObject.GetComponent<Animator>();
			animator.SetTrigger("show");
			animator.SetTrigger("talk");
		}

		public override void EndEnter ()
		{
			// The base subscriptions come first, so a skip works while the clip is playing.
			base.EndEnter();
			audioSource.clip = audioClip;
			audioSource.Play();
			assistant.SetDialogText(text);

			talkDisposable = Observable
				.Timer(TimeSpan.FromSeconds(audioClip.length))
				.ObserveOnMainThread()
				.Subscribe ((_) => {
					animator.SetTrigger("idle");
					talkDisposable.Dispose();
				});
		}

		public override void EndExit()
		{
			base.EndExit();
			if (talkDisposable != null) {
				talkDisposable.Dispose();
			}
			audioSource.Stop();
			assistant.SetDialogText(string.Empty);

			animator.ResetTrigger("idle");
			animator.ResetTrigger("show");
			animator.ResetTrigger("talk");
		}

		#endregion

		#region private

		Animator animator;
		AudioSource audioSource;
		AudioClip audioClip;
		string text;

		#endregion


		public IDisposable talkDisposable;
	}
}
