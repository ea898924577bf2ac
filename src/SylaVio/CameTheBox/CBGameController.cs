/*
 * Wires a game scene together and routes player input, score, back-step limits, saving and
 * ad-driven resurrection. Start waits for its scene to become active. It then builds the map model
 * with its view, the player with its view and controller, the CBGame record and the tile
 * generator. Next it starts the state machine coroutine with PreStartState and loads the saved
 * high score. PlayerMove handles one move: it moves the player, then advances the score, generates
 * or drops rows and counts backward steps. The ad callbacks lead to ResurrectPlayer, which clears
 * objects on nearby vehicle rows and revives the player.
 */
using EazyTools.SoundManager;
using System;
using System.Collections;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace SylaVio.CameTheBox
{
    /// <summary>
    /// Receives tile and map-object changes from CBMap; CBMapView is passed to the map as this
    /// listener.
    /// </summary>
    public interface TileMapListener {
        void OnTileWasAdded(CBTile tile);
        void OnTileWasRemoved(CBTile tile);
        void OnMapObjectWasAdded(CBMapObject tile, CBTile cell);
        void OnClearMapObjects(CBTile tile);
    }

    public interface PlayerStateListener {
        void OnStateChanged(CBPlayer.PlayerState state);
    }

    public interface CBRessurectDelegate {
        void BeginResurrectPlayer();
        int GetAvailableResurrectTimes();
        int GetPossibleResurrectTimes();
        bool CanResurrectPlayer();
    }

    public interface ICBGameContext: AdCommercialListener
    {    
        void SaveGameContext();
        CBSoundManager GetSoundManager();
        CBGame GetGame();
        CBRessurectDelegate GetRessurectDelegate();
        CBPlayerController GetPlayerController();
        CBMapGenerator GetMapGenerator();
        void PlayerMove(CBDirection direction);
        void SetResurrectListener(CBResurrectListener listener);
    }

    public interface CBResurrectListener
    {
        void OnPlayerWasRessurected();
    }

    public class CBGameController : MonoBehaviour, CBRessurectDelegate, ICBGameContext
    {
        public Vector2 initialPlayerPosition;
        public GameObject playerPrefab;
        public GameObject soundManager;
        public float playerMoveDuration = 0.2f;
        public LeaderboardType initialLeaderBoard;

        private CBPlayer player;
        private CBGame game;
        private CBMap map;
        private CBMapController mapController;
        private CBPlayerController playerController;
        private StateMachine stateMachine;
        private CBMapGenerator mapGenerator;
        private CBSoundManager _soundManager;
        private PlayerDataManager<HighScoreDataObject> playerData;
        private CBResurrectListener resurrectListener;
		private AdCommercial adCommercial;
		
		IEnumerator Start()
		{
			// Polls every half second until this object's scene is the active one, so nothing
			// below runs while another scene is active.
			while (SceneManager.GetActiveScene () != this.gameObject.scene) {
				yield return new WaitForSeconds(0.5f);
			}
			
			//initialize social manager for current game
            SocialManager.Instance.Authenticate ();
			
            adCommercial = Common.Instance.GetAdCommercial ();
            Common.Instance.SetCommercialListener(this);
			
			//initialize sound manager
			this._soundManager= this.soundManager.GetComponent<CBSoundManager>();

            //setup map view
            GameObject mapGameObject = new GameObject("mapView");
            // The view must exist before the map, because CBMap takes it as its listener in the
            // constructor; Init then links the view to the controller and the model.
            CBMapView mapView = mapGameObject.AddComponent<CBMapView>();
            this.map = new CBMap(mapView, CBConstants.maxTileCountOnLevel);

            this.mapController = new CBMapController(this.map);
            mapView.Init(mapController, map);

            //setup player view 
            MapPosition playerMapPosition = new MapPosition((int)initialPlayerPosition.x, (int)initialPlayerPosition.y);
            GameObject playerViewGO = Instantiate(playerPrefab);
            CBPlayerView playerView = playerViewGO.GetComponent<CBPlayerView>();
            this.player = new CBPlayer(playerMapPosition, playerMoveDuration, playerView);
            // The player controller takes the sound manager, so _soundManager must be fetched
            // above before this point.
            this.playerController = new CBPlayerController(player, map, _soundManager);
            playerView.Init(playerController, player);
            
            this.game = new CBGame(player, map, initialLeaderBoard);

            CBMapGeneratorBuilder mapBuilder = new CBMapGeneratorBuilder(mapController);
            this.mapGenerator = mapBuilder.Build();


            IState initialState = new PreStartState(this);
            this.stateMachine = new StateMachine(initialState);
            // Execute yields an enumerable, and Unity runs its enumerator as a coroutine.
            this.StartCoroutine(stateMachine.Execute().GetEnumerator());
            
            // Saved data is kept per leaderboard, because the handler is named after the
            // leaderboard type; when LoadData returns null, the high score stays 0.
            playerData = new PlayerDataManager<HighScoreDataObject> (new LocalPlayerDataHandler (initialLeaderBoard.ToString()));
            HighScoreDataObject loadedData = playerData.LoadData();
            if (loadedData != null) {
                game.SetHighscore(loadedData.highscore);
            }
			
        }

        public CBMapGenerator GetMapGenerator() {
            return this.mapGenerator;
        }

        public CBPlayerController GetPlayerController()
        {
            return this.playerController;
        }
		
		public CBSoundManager GetSoundManager()
		{
			return this._soundManager;
		}

        public CBGame GetGame()
        {
            return game;
        }

        public Boolean CanResurrectPlayer() {
            // Both a loaded non-skippable ad and at least one remaining resurrection are needed.
            return adCommercial.isLoaded (AdCommercialType.NonSkippable) && player.IsPossibleResurrect ();
        }

        public void SetResurrectListener(CBResurrectListener listener) {
            this.resurrectListener = listener;
        }

        /// <summary>
        /// Reached from the ad callbacks below. The player's row and the rows just before and after
        /// it lose their map objects if they are vehicle tiles. The idle timer and back-step count
        /// then restart, so the revived player starts with a fresh timer and a full back-step
        /// allowance.
        /// </summary>
        void ResurrectPlayer() {
            if (!player.IsPossibleResurrect ()) {
                return;
            }
            int playerIndex = player.GetIndex ();
            // A neighbouring lane may already be removed or not yet generated; ClearVehicleTile then
            // skips it, and the other lanes are still cleared.
            try {
                mapController.ClearVehicleTile (playerIndex - 1);
                mapController.ClearVehicleTile (playerIndex);
                mapController.ClearVehicleTile (playerIndex + 1);
            } catch (Exception e) {
                Debug.Log (e.Message);
            };

            game.ResetCurrentTime ();
            game.ResetStepback ();
            // Resurrect returns early unless the player is dead. A second ad callback after a
            // revival therefore spends no extra resurrection, though the clearing above and the
            // listener call below run again.
            playerController.Resurrect ();

            if (resurrectListener != null) {
                resurrectListener.OnPlayerWasRessurected();
            } else {
                Debug.Log ("Resurrect listener is null");
            }
        }
			

        /////////////////// move player
        public void PlayerMove(CBDirection direction) {

            //move player
            if (!this.playerController.Move(direction)) {
                // A blocked or out-of-field move changes nothing else: no score, no step count and
                // no sound.
                return;
            }

            MapPosition playerPosition = player.GetPosition();
            // The score is the number of rows gained from the start row; with a start row of 2 and
            // the player on row 5, it is 3.
            int score = playerPosition.y - (int)initialPlayerPosition.y;

            // Read before any tile is added or removed here, so it reflects the map size at the
            // moment of the move.
            bool isNeedRemoveTile = this.map.IsNeedRemoveTile();

            // Only a forward move to a row beyond the best score so far counts as progress; moving
            // forward again after stepping back does not.
            if (player.GetDirection() == CBDirection.top && game.IsScoreChanged(score))
            {
                game.ResetCurrentTime();
                game.ResetStepback();
                // When the map is below its maximum, six tiles are generated before the oldest is
                // dropped; when it is at or above the maximum, the oldest is only dropped.
                if (!isNeedRemoveTile)
                {
                    this.mapGenerator.Generate(CBConstants.tileCountGenerate);
                }
                mapController.RemoveTile();
            }


            if (player.GetDirection() == CBDirection.bottom) {
                game.IncreaseStepBack();
                // Example: with maxBackSteps at 3, three backward moves without reaching a new
                // best row kill the player; the counter resets on progress or resurrection.
                if (game.GetStepBackCount() >= CBConstants.maxBackSteps) {
                    playerController.Kill();
                }
            }

            // Called for every successful move, but SetScore keeps the larger value, so backward
            // moves leave the score unchanged.
            game.SetScore(score);
            _soundManager.PlaySoundFx (CBSoundManager.SoundAssetType.Step);
        }

        public void SaveGameContext() {
            // Nothing is written unless the current score beats the stored high score; any
            // exception from saving or reporting is logged and goes no further.
            if (game.isHighScore ()) {
                try {
                    game.SetCurrentScoreAsHighScore ();
                    int currentHighScore = game.GetHighscore ();

                    HighScoreDataObject data = new HighScoreDataObject (currentHighScore);
                    playerData.SaveData (data);

                    SocialManager.Instance.ReportScore (game, currentHighScore);
                } catch (Exception e) {
                    Debug.Log ("SaveGameContext: " + e.Message);
                }
            }
        }

        // ads delegate methods

        public void OnAdCommercialLoaded ()
        {
        }

        public void OnAdCommercialFailedToLoad ()
        {
            // A failed ad load still revives the player, so resurrection does not depend on the ad
            // being shown.
            ResurrectPlayer();
        }

        public void OnAdCommercialShown ()
        {
        }

        public void OnAdCommercialClosed ()
        {
            // Both closing and finishing the ad revive the player; the guards in ResurrectPlayer
            // and Resurrect keep this from spending two resurrections.
            ResurrectPlayer();
        }

        public void OnAdCommercialFinished ()
        {
            ResurrectPlayer();
        }


        // CBRessurectDelegate
        public void BeginResurrectPlayer() {
            // The revival itself happens later, in OnAdCommercialFailedToLoad,
            // OnAdCommercialClosed or OnAdCommercialFinished.
            adCommercial.Show(AdCommercialType.NonSkippable);
        }

        public CBRessurectDelegate GetRessurectDelegate() {
            return this;
        }

        public int GetAvailableResurrectTimes() {
            return this.player.GetAvailableResurrectTimes();
        }

        public int GetPossibleResurrectTimes() {
            return this.player.GetPossibleResurrectTimes();
        }

    }
}
