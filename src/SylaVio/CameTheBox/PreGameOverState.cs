/*
 * Resurrection offer shown after the player dies while resurrection is still allowed. BeginEnter
 * saves the context and registers this state as the resurrect listener. EndEnter shows yes and no
 * buttons and the available and possible resurrection counts. Yes starts resurrection and waits
 * for OnPlayerWasRessurected to return to play, while no goes to GameOverState.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace SylaVio.CameTheBox
{
	public class PreGameOverState : CBResurrectListener, IBaseState<StateBeginExitEventArgs>, IState
	{
		private Canvas canvas;

		private ICBGameContext gameContext;
		private FRSceneManager sceneManager;
		private CBSoundManager soundManager;

		private CBRessurectDelegate resurrectDelegate;



		public PreGameOverState (ICBGameContext gameContext)
		{
			this.gameContext = gameContext;
			this.resurrectDelegate = gameContext.GetRessurectDelegate ();
			this.soundManager = gameContext.GetSoundManager ();
		}


		#region IBaseState implementation

		public event EventHandler<StateBeginExitEventArgs> OnBeginExit;

		public void BeginEnter ()
		{
			this.gameContext.SaveGameContext ();
			// Registration must precede any yes click, since the return to play is driven by the
			// listener callback, not by YesButtonHandler.
			this.gameContext.SetResurrectListener (this);

			this.sceneManager = Common.Instance.GetSceneManager ();
		}

		public void EndEnter ()
		{
			var prefab = Resources.Load<Canvas> ("PreGameOverCanvas");
			this.canvas = UnityEngine.Object.Instantiate (prefab);

			var yesButtonTrans = TransformDeepChildExtension.FindDeepChild(this.canvas.transform, "yesButton");
			var yesButton = yesButtonTrans.GetComponent<Button> ();
			yesButton.onClick.AddListener (this.YesButtonHandler);

			var noButtonTrans = TransformDeepChildExtension.FindDeepChild(this.canvas.transform, "noButton");
			var noButton = noButtonTrans.GetComponent<Button> ();
			noButton.onClick.AddListener (this.NoButtonHandler);

			var amountAvailable = this.resurrectDelegate.GetAvailableResurrectTimes ();
			var amountPossible = this.resurrectDelegate.GetPossibleResurrectTimes ();

			var timesLabelTrans = TransformDeepChildExtension.FindDeepChild(this.canvas.transform, "timesLabel");
			var timesText = timesLabelTrans.GetComponent<Text> ();
			// Example: 1 available of 3 possible fills the two placeholders with 1 and 3.
			timesText.text = string.Format ("{0} из {1}", amountAvailable, amountPossible);

		}

		public IEnumerable Execute ()
		{

			yield return null;

		}

		public void EndExit ()
		{
			UnityEngine.Object.Destroy (this.canvas.gameObject);
		}
		#endregion

		private void YesButtonHandler() {
			// Only starts the process; no state change happens here.
			this.resurrectDelegate.BeginResurrectPlayer ();
		}

		private void NoButtonHandler() {
				
			this.SetGameOverState ();
		
		}

		private void SetGameOverState() {
			var transition = new SimpleTransition ();
			var state =  new GameOverState (this.gameContext);
			var args = new StateBeginExitEventArgs (state, transition);
			this.OnBeginExit (this, args);
		}

		public void OnPlayerWasRessurected ()
		{
			// A 0.2-second delay before play resumes, shorter than the one-second delay into this
			// state.
			var transition = new DelayedTransition (0.2f);
			var state = new GamePlayState (this.gameContext);
			var args = new StateBeginExitEventArgs (state, transition);
			this.OnBeginExit (this, args);
		}
	}
}
