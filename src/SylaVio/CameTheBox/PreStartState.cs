/*
 * Pre-game state. Its constructor, not BeginEnter, creates the start canvas, a follow camera aimed
 * at the scene's CBPlayerView, and a border tied to the player. BeginEnter fills the map, EndEnter
 * starts music, and the play button moves to GamePlayState. EndExit destroys only the canvas, so
 * the camera and border remain for later states.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace SylaVio.CameTheBox
{
	public class PreStartState : IBaseState<StateBeginExitEventArgs>, IState
	{
		private Canvas canvas;

		private ICBGameContext gameContext;
		private CBSoundManager soundManager;


		public PreStartState (ICBGameContext gameContext)
		{
			this.gameContext = gameContext;
			this.soundManager = gameContext.GetSoundManager ();


			// Because these objects are created at construction, building the state instance
			// already puts its canvas on screen.
			var prefab = Resources.Load<Canvas> ("PreStartCanvas");
			this.canvas = UnityEngine.Object.Instantiate (prefab);

			//PlayButton
			var playButtonTransform = TransformDeepChildExtension.FindDeepChild(this.canvas.transform, "playButton");
			var playButton = playButtonTransform.GetComponent<Button> ();
			playButton.onClick.AddListener (this.HandlePlayButton);

			//Follow camera
			var followCameraPrefab = Resources.Load<CBCameraFollow> ("followCamera");
			var followCameraObject = UnityEngine.Object.Instantiate (followCameraPrefab);

			//Config follow camera
			var playerController = gameContext.GetPlayerController();
			var game = gameContext.GetGame ();
			// A CBPlayerView must already be in the scene, since its transform becomes the camera
			// target.
			var playerView =  GameObject.FindObjectOfType<CBPlayerView> ();
			followCameraObject.SetGame (game);
			followCameraObject.target = playerView.transform;

			var player = game.GetPlayer ();
			var borderPrefab  = Resources.Load<CBBorderView> ("borders");
			var borderObject = UnityEngine.Object.Instantiate (borderPrefab);
			// From here on the border follows the player's row through its own Update.
			borderObject.SetMapObject (player);

		}

		#region IBaseState implementation

		public event EventHandler<StateBeginExitEventArgs> OnBeginExit;

		public void BeginEnter ()
		{
			//Create map
			CBMapGenerator mapGenerator = gameContext.GetMapGenerator ();

			// Fills the map up to its tile cap before play so the strip ahead already exists.
			for (int i = 0; i < CBConstants.maxTileCountOnLevel; i++) {
				mapGenerator.Generate();
			}
		}

		public void EndEnter ()
		{
			this.soundManager.PlayMusic ();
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

		private void HandlePlayButton()
		{
			this.soundManager.PlayUISound (CBSoundManager.SoundAssetType.ButtonClick);

			// Play moves on through a one-frame transition with no added delay.
			var state = new GamePlayState (this.gameContext);

			var transition = new SimpleTransition ();
			var args = new StateBeginExitEventArgs (state, transition);
			this.OnBeginExit (this, args);
		}

		private void HandleExitButton() {
			this.soundManager.StopAll ();
			var common = Common.Instance;
			common.GetSceneManager().LoadScene("MenuScene", true);
		}
	}
}
