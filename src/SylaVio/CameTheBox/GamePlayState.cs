/*
 * State for active play. BeginEnter builds the play canvas, wires pause, swipe and tap input, and
 * subscribes to the game's score and the player's state. Execute advances a timer stored in the
 * game each frame. EndExit destroys the canvas and disposes both subscriptions. Player death or
 * timeout plays the game-over sound and leaves for PreGameOverState or GameOverState, while pause
 * leaves for PauseState.
 */
using System;
using System.Collections;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace SylaVio.CameTheBox
{
	public class GamePlayState : IBaseState<StateBeginExitEventArgs>, IState
	{
		private ICBGameContext gameContext;

		private CBSoundManager soundManager;

		private CBGame game;


		private Canvas canvas;

		private Text scoreText;

		private IDisposable livesDisposable;
		private IDisposable scoreDisposable;

		private CBRessurectDelegate resurrectDelegate;

		public GamePlayState (ICBGameContext gameContext)
		{
			this.gameContext = gameContext;

			this.soundManager = gameContext.GetSoundManager ();
			// The timer lives in the game, not in this state, so a new GamePlayState built after
			// pause or resurrection continues the same count.
			this.game = gameContext.GetGame ();
		}


		#region IBaseState implementation

		public event EventHandler<StateBeginExitEventArgs> OnBeginExit;

		public void BeginEnter ()
		{
			this.resurrectDelegate = this.gameContext.GetRessurectDelegate ();


			var prefab = Resources.Load<Canvas> ("GamePlayCanvas");
			this.canvas = UnityEngine.Object.Instantiate (prefab);

			//pauseButton
			var pauseButtonTransform = TransformDeepChildExtension.FindDeepChild(this.canvas.transform, "pauseButton");
			var pauseButton = pauseButtonTransform.GetComponent<Button> ();
			pauseButton.onClick.AddListener (this.OnPauseButtonHandler);

			//Swipe
			var swipeTransform = TransformDeepChildExtension.FindDeepChild(this.canvas.transform, "swipePanel");
			var swipe = swipeTransform.GetComponent<Swipe> ();
			swipe.onSwipe.AddListener (this.OnSwipeHandler);

			var stateButton = swipeTransform.GetComponent<StateButton> ();
			stateButton.onTouchDown.AddListener (this.OnButtonClickHandler);

			//scoreLabel
			var scoreTrans = TransformDeepChildExtension.FindDeepChild(this.canvas.transform, "scoreLabel");
			this.scoreText = scoreTrans.GetComponent<Text> ();

			CBGame game = this.gameContext.GetGame ();

			// Each score emission rewrites the label; the subscription is kept so EndExit can
			// dispose it and stop writes to a destroyed Text.
			this.scoreDisposable = game.scoreObservable.Subscribe(value => {
				scoreText.text = value.ToString();
			});

			CBPlayer player = game.GetPlayer ();
			// Only the dead value reacts; other player states are ignored.
			this.livesDisposable = player.stateProperty.Subscribe (value => {
				if (value == CBPlayer.PlayerState.dead) {
					this.SetGameOverState ();
				}
			});

		}

		public void EndEnter ()
		{
		
		}

		public IEnumerable Execute ()
		{
			while (true) {
				float currentTime = this.game.GetCurrentTime ();
				// Time.deltaTime follows Time.timeScale, so the count stops while time is scaled
				// to zero.
				currentTime += Time.deltaTime;
				this.game.SetCurrentTime (currentTime);
				float timeOutDuration = this.game.GetTimeOutDuration ();
				// Example: with a 10-second timeout, the frame that moves the count from 9.99 to
				// 10.01 resets it to zero and starts the game-over exit.
				if (currentTime >= timeOutDuration) {
					this.game.ResetCurrentTime ();
					this.SetGameOverState ();
				}

				yield return null;
			}
		}

		private void SetGameOverState ()
		{
			this.soundManager.PlaySoundFx (CBSoundManager.SoundAssetType.GameOver);

			// One-second delayed transition into the next state; resurrection is offered only when
			// the delegate allows it.
			var transition = new DelayedTransition (1f);
			IState state;
			if (this.resurrectDelegate.CanResurrectPlayer ()) {
				state = new PreGameOverState (this.gameContext); 
			} else {
				state = new GameOverState (this.gameContext);
			}

			var args = new StateBeginExitEventArgs (state, transition);
			this.OnBeginExit (this, args);
		}

		public void EndExit ()
		{
			UnityEngine.Object.Destroy (this.canvas.gameObject);
			this.livesDisposable.Dispose ();
			this.scoreDisposable.Dispose ();
		}
		#endregion

		private void OnPauseButtonHandler()
		{
			this.soundManager.PlayUISound (CBSoundManager.SoundAssetType.ButtonClick);

			var transition = new SimpleTransition ();
			var state = new PauseState (this.gameContext);
			var args = new StateBeginExitEventArgs (state, transition);
			this.OnBeginExit (this, args);
		}

		#region Swipe
		private void OnSwipeHandler(Swipe.Direction direction)
		{
			// A swipe direction outside the four cases leaves none, which is still passed to
			// PlayerMove.
			CBDirection playerDirection = CBDirection.none;

			switch (direction) {
				case Swipe.Direction.Up:
					playerDirection = CBDirection.top;
					break;
				case Swipe.Direction.Down:
					playerDirection = CBDirection.bottom;
					break;
				case Swipe.Direction.Left:
					playerDirection = CBDirection.left;
					break;
				case Swipe.Direction.Right:
					playerDirection = CBDirection.right;
					break;
			}

			this.gameContext.PlayerMove (playerDirection);
		}

		private void OnButtonClickHandler()
		{
			// A touch-down on the swipe panel counts as a step toward top.
			this.gameContext.PlayerMove (CBDirection.top);
				
		} 
		#endregion
	}
}
