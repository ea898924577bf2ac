/*
 * Game-over screen state. BeginEnter saves the game context and takes the scene manager from the
 * object named common. EndEnter loads the canvas, wires the restart, exit and leaderboard buttons,
 * and shows score and highscore. EndExit destroys the canvas. The exit button swaps the main panel
 * for a confirmation panel whose yes button loads the menu scene and whose no button swaps back.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace SylaVio.CameTheBox
{
	public class GameOverState : IBaseState<StateBeginExitEventArgs>, IState
	{
		private Canvas canvas;

		private ICBGameContext gameContext;
		private FRSceneManager sceneManager;
		private CBSoundManager soundManager;

		private GameObject menuPanelGO;
		private GameObject exitPanelGO;


		public GameOverState (ICBGameContext gameContext)
		{
			this.gameContext = gameContext;
			this.soundManager = gameContext.GetSoundManager ();
		}


		#region IBaseState implementation

		public event EventHandler<StateBeginExitEventArgs> OnBeginExit;

		public void BeginEnter ()
		{
			this.gameContext.SaveGameContext ();

			//Get Sounds & Scene manager
			var commonGO = GameObject.Find("common");
			// If no object named common exists, sceneManager stays null, and the restart and
			// confirm-exit handlers both use it.
			if (commonGO != null)
			{
				ICommon common = commonGO.GetComponent<Common>();
				this.sceneManager = common.GetSceneManager();
			}
				
		}

		public void EndEnter ()
		{
			// The canvas and both panel fields are set only here, so every handler below relies on
			// EndEnter having run.
			var prefab = Resources.Load<Canvas> ("GameOverCanvas");
			this.canvas = UnityEngine.Object.Instantiate (prefab);

			var restartButtonTrans = TransformDeepChildExtension.FindDeepChild(this.canvas.transform, "restartButton");
			var restartButton = restartButtonTrans.GetComponent<Button> ();
			restartButton.onClick.AddListener (this.RestartButtonHandler);

			var exitButtonTrans = TransformDeepChildExtension.FindDeepChild(this.canvas.transform, "exitButton");
			var exitButton = exitButtonTrans.GetComponent<Button> ();
			exitButton.onClick.AddListener (this.ExitButtonHandler);

			var leaderBoardButtonTrans = TransformDeepChildExtension.FindDeepChild(this.canvas.transform, "leaderboardButton");
			var leaderboardButton = leaderBoardButtonTrans.GetComponent<Button> ();
			leaderboardButton.onClick.AddListener (this.LeaderboardButtonHandler);

			CBGame game = this.gameContext.GetGame ();

			var scoreValueTrans = TransformDeepChildExtension.FindDeepChild(this.canvas.transform, "scoreValue");
			Text scoreText = scoreValueTrans.GetComponent<Text> ();
			scoreText.text = game.GetScore().ToString();

			var highscoreValue = TransformDeepChildExtension.FindDeepChild(this.canvas.transform, "highscoreValue");
			Text highscoreText = highscoreValue.GetComponent<Text> ();
			highscoreText.text = game.GetHighscore ().ToString ();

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


		}

		/// <summary>
		/// Yields once and does no per-frame work; everything here is driven by the button
		/// handlers.
		/// </summary>
		public IEnumerable Execute ()
		{
			yield return null;
		}

		public void EndExit ()
		{
			// Destroying the canvas removes the buttons together with the listeners added in
			// EndEnter.
			UnityEngine.Object.Destroy(this.canvas.gameObject);
		}
		#endregion

		#region Private methods

		private void RestartButtonHandler() {
			this.soundManager.PlayUISound (CBSoundManager.SoundAssetType.ButtonClick);
			// Reloading the scene restarts play without raising OnBeginExit.
			this.sceneManager.ReloadScene ();
		}

		/// <summary>
		/// Hides the main panel and shows the exit confirmation.
		/// </summary>
		private void ExitButtonHandler() {
			this.menuPanelGO.SetActive (false);
			this.exitPanelGO.SetActive (true);
		}

		private void LeaderboardButtonHandler() {
			CBGame game = this.gameContext.GetGame ();
			// The game is taken from the context at click time rather than cached.
			SocialManager.Instance.ShowLeaderboard (game);
		}

		private void ConfirmExitButtonHandler() {
			// Sounds are stopped before the menu scene loads, unlike restart, which only plays a
			// click.
			soundManager.StopAll ();
			sceneManager.LoadScene("MenuScene", true);
		}

		private void CancelExitButtonHandler() {
			this.menuPanelGO.SetActive (true);
			this.exitPanelGO.SetActive (false);
		}
		#endregion


		
	}
}
