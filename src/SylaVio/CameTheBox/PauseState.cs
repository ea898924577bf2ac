/*
 * Pause screen state. BeginEnter builds the pause canvas, wires resume, restart and exit buttons
 * plus an exit confirmation panel, and sets Time.timeScale to zero. EndExit restores it to one and
 * destroys the canvas. Resume returns to a new GamePlayState, while restart and confirmed exit
 * leave by loading a scene instead of through OnBeginExit.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace SylaVio.CameTheBox
{
	public class PauseState : IBaseState<StateBeginExitEventArgs>, IState
	{
		private Canvas canvas;

		private ICBGameContext gameContext;
		private FRSceneManager sceneManager;
		private CBSoundManager soundManager;

		private GameObject menuPanelGO;
		private GameObject exitPanelGO;


		public PauseState (ICBGameContext gameContext)
		{
			this.gameContext = gameContext;
			this.soundManager = gameContext.GetSoundManager ();
		}
			

		#region IBaseState implementation

		public event EventHandler<StateBeginExitEventArgs> OnBeginExit;

		public void BeginEnter ()
		{
			var prefab = Resources.Load<Canvas> ("PauseCanvas");
			this.canvas = UnityEngine.Object.Instantiate (prefab);

			var resumeButtonTrans = TransformDeepChildExtension.FindDeepChild(this.canvas.transform, "resumeButton");
			var resumeButton = resumeButtonTrans.GetComponent<Button> ();
			resumeButton.onClick.AddListener (this.ResumeButtonHandler);

			var restartButtonTrans = TransformDeepChildExtension.FindDeepChild(this.canvas.transform, "restartButton");
			var restartButton = restartButtonTrans.GetComponent<Button> ();
			restartButton.onClick.AddListener (this.RestartButtonHandler);

			var exitButtonTrans = TransformDeepChildExtension.FindDeepChild(this.canvas.transform, "exitButton");
			var exitButton = exitButtonTrans.GetComponent<Button> ();
			exitButton.onClick.AddListener (this.ExitButtonHandler);

			// Unlike GameOverState, the scene manager comes from the Common singleton rather than
			// from a search by object name.
			this.sceneManager = Common.Instance.GetSceneManager ();

			//Panels
			var panel = TransformDeepChildExtension.FindDeepChild(this.canvas.transform, "Panel");
			var exitPanel = TransformDeepChildExtension.FindDeepChild(this.canvas.transform, "ExitPanel");
			this.menuPanelGO = panel.gameObject;
			this.exitPanelGO = exitPanel.gameObject;

			//Exit confirm buttons
			var yesButtonTrans = TransformDeepChildExtension.FindDeepChild(exitPanel, "yesButton");
			var yesButton = yesButtonTrans.GetComponent<Button> ();
			yesButton.onClick.AddListener (this.ConfirmExitButtonHandler);

			var noButtonTrans = TransformDeepChildExtension.FindDeepChild(exitPanel, "noButton");
			var noButton = noButtonTrans.GetComponent<Button> ();
			noButton.onClick.AddListener (this.CancelExitButtonHandler);

			// Freezing time also freezes the gameplay timer and anything else driven by scaled
			// delta time until EndExit.
			Time.timeScale = 0f;
		}

		public void EndEnter ()
		{
		}

		public IEnumerable Execute ()
		{
			yield return null;
		}

		public void EndExit ()
		{
			Time.timeScale = 1f;
			UnityEngine.Object.Destroy (this.canvas.gameObject);
		}
		#endregion

		private void ResumeButtonHandler()
		{
			this.soundManager.PlayUISound (CBSoundManager.SoundAssetType.ButtonClick);

			var transition = new SimpleTransition ();
			// The resumed state is a fresh instance; the play timer survives because it is stored
			// in the game.
			var state = new GamePlayState (this.gameContext);
			var args = new StateBeginExitEventArgs (state, transition);
			this.OnBeginExit (this, args);
		}

		private void RestartButtonHandler()
		{
			// Time.timeScale is global and persists across scene loads, and this path skips
			// EndExit, so it is reset here or the reloaded scene would start frozen.
			Time.timeScale = 1f;
			this.soundManager.StopAll ();
			this.sceneManager.ReloadScene ();
		}

		private void ExitButtonHandler() {
			this.menuPanelGO.SetActive (false);
			this.exitPanelGO.SetActive (true);
		}

		private void ConfirmExitButtonHandler() {
			// Same reset as restart, done before the menu scene loads.
			Time.timeScale = 1f;
			soundManager.StopAll ();
			Common.Instance.GetSceneManager().LoadScene("MenuScene", true);
		}

		private void CancelExitButtonHandler() {
			this.menuPanelGO.SetActive (true);
			this.exitPanelGO.SetActive (false);
		}

	}
}
