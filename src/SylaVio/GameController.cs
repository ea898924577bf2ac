/*
 * Runs one play session. It owns the Game model and switches which of six canvases is visible as
 * the state moves through pre-start, play, pause, pre-game-over and game over, sending pause or
 * unpause to every registered Pausable along with NotificationCenter events. Spawners call back
 * through the SpawnerDelegate methods, which gate spawning by state and spawned-item count,
 * reserve spawn points and take prefabs from PathologicalGames pools. Collisions arrive through
 * OnObjectWasCollected and OnDamage, which change score and lives and despawn what was hit. Losing
 * the last life leads either to a resurrect offer through a non-skippable ad or to game over with
 * the highscore saved. Awake must run before Start and every handler, since they all use the Game
 * model it creates.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using SylaVio.CameTheBox;
using PathologicalGames;


namespace SylaVio
{
    /// <summary>
    /// Implements the delegate and listener interfaces so that spawners, spawned objects, the ad
    /// layer, Killer objects and score readers all report back to this one controller.
    /// </summary>
    public class GameController : MonoBehaviour,
SylaVio.CameTheBox.CBRessurectDelegate, SoundListener, AdCommercialListener, DamageListener, ScoreReader, CollectListener, SpawnerHandler, SpawnerDelegate
    {

        public GameObject gamePreStartCanvas;

        public GameObject gamePlayCanvas;

        public GameObject gamePauseCanvas;

        public GameObject gameOverCanvas;

        public GameObject preGameOverCanvas;

        public GameObject exitCanvas;

        public GameSoundManager soundManager;

        public PlayerController playerController;

        public LeaderboardType initialLeaderBoard;

        public Transform firstSpawnTransform;

        /// <summary>
        /// Last point passed to CanUseSpawnPoint that got past the block checks; the same point is
        /// refused twice in a row.
        /// </summary>
        private Transform previousSpawnPoint;

        /// <summary>
        /// Set while a rat is about to appear, for two seconds, so that no spawner can use the
        /// rat's point.
        /// </summary>
        private Transform ratBlockedSpawnPoint;

        /// <summary>
        /// Holds topRightSpawnPoint from the pre-event state until ShowPalich frees it 3.7 s after
        /// an event starts.
        /// </summary>
        private Transform eventBlockedSpawnPoint;

        public Transform topRightSpawnPoint;

        
        private Game game;
        
        private AdCommercial adCommercial;

        private List<Pausable> pausables;

        private List<ScoreListener> scoreListeners;

        private List<LiveListener> liveListeners;

        private PlayerDataManager<HighScoreDataObject> playerData;

        private FRSceneManager sceneManager;

        private GameAnalytics gameAnalytics;

        /// <summary>
        /// CanSpawn allows birds only while the spawned-item count is above this value, so with 40
        /// they need at least 41 counted items.
        /// </summary>
        public int birdsScoreEnable = 40;

        /// <summary>
        /// Same rule for rats: with 20, at least 21 counted items.
        /// </summary>
        public int ratScoreEnable = 20;

        /// <summary>
        /// The spawn time bounds are copied into Game in Awake; Pilferer delays are then drawn from
        /// the Game's current bounds, which DecreaseTimeSpawn and RestoreTimeSpawn change.
        /// </summary>
        public float spawnTimeFrom = 1f;
        
        public float spawnTimeTo = 3f;

        /// <summary>
        /// Wait in seconds between losing the last life and showing the pre-game-over or game-over
        /// canvas.
        /// </summary>
        public float gameOverDuration = 1.5f;

        /// <summary>
        /// The first spawn of the session goes to firstSpawnTransform, whatever point the spawner
        /// chose.
        /// </summary>
        private bool isFirstSpawn = true;

        /// <summary>
        /// These four flags hold the canvas visibility captured by ShowExit, so that CancelExit can
        /// restore it.
        /// </summary>
        private bool prevGamePreStartActive;

        private bool prevGamePlayActive;
        private bool prevGameOverActive;
        private bool prevGamePauseActive;


        void Awake ()
        {
            // Game is a ScriptableObject, so it is created with CreateInstance and then set up
            // before its state and highscore are set.
            this.game = ScriptableObject.CreateInstance(typeof(Game)) as Game;
            this.game.SetLeaderboardType(this.initialLeaderBoard);
            this.game.SetSpawnTimeFrom(this.spawnTimeFrom);
            this.game.SetSpawnTimeTo(this.spawnTimeTo);
            if (this.game == null) { 
                throw new UnityException("Game model is null"); 
            }

            this.game.SetState(GameState.GamePreStart);

            // The local data handler is given the initial leaderboard's name as a string.
            this.playerData = new PlayerDataManager<HighScoreDataObject>(new LocalPlayerDataHandler(this.initialLeaderBoard.ToString()));

            var highScoreData = this.playerData.LoadData();
            // When nothing has been saved, LoadData returns null and the Game keeps its own
            // highscore value.
            if(highScoreData != null){
                this.game.SetHighscore(highScoreData.highscore);
            }
        }

        void Start ()
        {
        
            SocialManager.Instance.Authenticate();

            // Needs a scene object named common that carries a Common component; the scene
            // manager, ad and analytics services all come from it.
            var common = GameObject.Find("common").GetComponent<Common>();
            sceneManager = common.GetSceneManager();
            adCommercial = common.GetAdCommercial();
            common.SetCommercialListener(this);

            this.gameAnalytics = common.GetGameAnalytics();

            // Only the pre-start canvas starts out visible, and the player stays hidden until a
            // countdown shows it.
            this.gamePreStartCanvas.SetActive(true);
            this.gamePlayCanvas.SetActive(false);
            this.gameOverCanvas.SetActive(false);
            this.gamePauseCanvas.SetActive(false);
            this.preGameOverCanvas.SetActive(false);
            this.exitCanvas.SetActive(false);

            this.playerController.Hide();

            // Listeners are gathered once here; objects created later are not in these lists,
            // which is why spawned items are added to pausables in SpawnObject.
            this.pausables = InterfaceHelper.FindObjects<Pausable>();
            this.scoreListeners = InterfaceHelper.FindObjects<ScoreListener>();
            
            this.liveListeners = InterfaceHelper.FindObjects<LiveListener>();

            
            // Everything starts paused; the pausables are released only when a start or resume
            // sequence reaches the play state.
            foreach(Pausable pausable in this.pausables){
                pausable.SetPause();
            }

            // Started by name; StopAllCoroutines in SetGamePause stops it along with any running
            // start sequence.
            StartCoroutine("PlayStartMusic");
        }
        

        private IEnumerator PlayStartMusic(){
            yield return new WaitForSeconds(1f);
            this.soundManager.PlayStartMusic();
        }

        public void ClickExitHandler(){
            this.soundManager.StopAll();
            this.sceneManager.LoadScene("MenuScene", true);
        }

        /// <summary>
        /// Remembers which of four canvases were visible, hides them, shows the exit canvas and
        /// freezes time with timeScale 0; the pre-game-over canvas is left as it is.
        /// </summary>
        public void ShowExit(){
            this.prevGamePreStartActive = this.gamePreStartCanvas.activeSelf;
            this.prevGamePlayActive = this.gamePlayCanvas.activeSelf;
            this.prevGameOverActive = this.gameOverCanvas.activeSelf;
            this.prevGamePauseActive = this.gamePauseCanvas.activeSelf;
            this.gamePreStartCanvas.SetActive(false);
            this.gamePlayCanvas.SetActive(false);
            this.gameOverCanvas.SetActive(false);
            this.gamePauseCanvas.SetActive(false);
            this.exitCanvas.SetActive(true);
            Time.timeScale = 0;
        }

        /// <summary>
        /// timeScale goes back to 1 before loading the menu, so the next scene does not start
        /// frozen.
        /// </summary>
        public void Exit(){
            Time.timeScale = 1;
            this.soundManager.StopAll();
            this.sceneManager.LoadScene("MenuScene", true);
        }

        /// <summary>
        /// Unfreezes time and restores the visibility captured by ShowExit; without an earlier
        /// ShowExit the flags are still false and all four canvases would be hidden.
        /// </summary>
        public void CancelExit(){
            Time.timeScale = 1;
            this.gamePreStartCanvas.SetActive(this.prevGamePreStartActive);
            this.gamePlayCanvas.SetActive(this.prevGamePlayActive);
            this.gameOverCanvas.SetActive(this.prevGameOverActive);
            this.gamePauseCanvas.SetActive(this.prevGamePauseActive);
            this.exitCanvas.SetActive(false);
        }

        public void RestartLevel(){
            this.soundManager.StopAll();
            this.sceneManager.ReloadScene();
        }

        /// <summary>
        /// Final state: posts the pause event, shows only the game-over canvas and pauses
        /// everything. When the score beats the highscore, it stores the new value locally and
        /// reports it to the social service.
        /// </summary>
        public void SetGameOver(){

            
            this.game.SetState(GameState.GameOver);
            NotificationCenter.DefaultCenter().PostNotification(this, Game.GAME_PAUSE_EVENT);
            this.gamePreStartCanvas.SetActive(false);
            this.gamePlayCanvas.SetActive(false);
            this.gameOverCanvas.SetActive(true);
            this.gamePauseCanvas.SetActive(false);
            this.preGameOverCanvas.SetActive(false);
            this.exitCanvas.SetActive(false);

            
            // Entries can be null, because SpawnObject adds the GetComponent result even when a
            // spawned item has no Pausable.
            foreach(Pausable pausable in this.pausables){
                if(pausable != null){
                    pausable.SetPause();
                }
            }


            if(this.game.isHighScore()){
                // A failed save is only logged, so the score is still reported below.
                try{
                    this.game.SetCurrentScoreAsHighScore();
                    var dataObject = new HighScoreDataObject(this.game.GetHighscore());
                    this.playerData.SaveData(dataObject);
                }catch(System.Exception ex){
                    Debug.Log("SetGameOver: " + ex.Message);
                }

                SocialManager.Instance.ReportScore(this.game, this.game.GetScore(), null);
            }
        }

        /// <summary>
        /// Only play or pre-start can be paused. From pre-start the intro coroutines are stopped,
        /// and because the state becomes GamePause, the later resume runs EnableGamePlayFromPause
        /// rather than the full intro.
        /// </summary>
        public void SetGamePause(){
            if(this.game.GetState() != GameState.GamePlay 
               && this.game.GetState() != GameState.GamePreStart
               ) { return; }

            if(this.game.GetState() == GameState.GamePreStart){
                StopAllCoroutines();
            }

            this.gamePreStartCanvas.SetActive(false);
            this.gamePlayCanvas.SetActive(false);
            this.gameOverCanvas.SetActive(false);
            this.gamePauseCanvas.SetActive(true);
            this.preGameOverCanvas.SetActive(false);
            this.exitCanvas.SetActive(false);

            this.game.SetState(GameState.GamePause);
            NotificationCenter.DefaultCenter().PostNotification(this, Game.GAME_PAUSE_EVENT);
                foreach(Pausable pausable in this.pausables){
                    if(pausable != null){
                        pausable.SetPause();
                    }
                }
        }

        /// <summary>
        /// Holds the game paused on the pre-game-over canvas. It leaves only by SetResumeGame,
        /// which ad callbacks or UI can call, or by quitting.
        /// </summary>
        public void SetPreGameOver(){
             
            this.gamePreStartCanvas.SetActive(false);
            this.gamePlayCanvas.SetActive(false);
            this.gameOverCanvas.SetActive(false);
            this.gamePauseCanvas.SetActive(false);
            this.preGameOverCanvas.SetActive(true);
            this.exitCanvas.SetActive(false);

            this.game.SetState(GameState.PreGameOver);
            NotificationCenter.DefaultCenter().PostNotification(this, Game.GAME_PAUSE_EVENT);
            foreach(Pausable pausable in this.pausables){
                if(pausable != null){
                    pausable.SetPause();
                }
            }
        }

        /// <summary>
        /// Only acts in pre-start; the state changes to play only at the end of EnableGamePlay, 9.5
        /// s later.
        /// </summary>
        public void SetStartGame(){
            if(this.game.GetState() != GameState.GamePreStart) { return; }
           
            StartCoroutine("EnableGamePlay");
        }

        /// <summary>
        /// Resume is accepted from pause or pre-game-over. Leaving pre-game-over also posts
        /// GAME_PLAY_STATE_CHANGED before the short countdown starts.
        /// </summary>
        public void SetResumeGame(){
            if(this.game.GetState() != GameState.GamePause
               && this.game.GetState() != GameState.PreGameOver){ return; }
            if(this.game.GetState() == GameState.PreGameOver){
                NotificationCenter.DefaultCenter().PostNotification(this, Game.GAME_PLAY_STATE_CHANGED);
            }
            StartCoroutine("EnableGamePlayFromPause");
        }

        /// <summary>
        /// After a 0.2 s delay, three countdown beeps play one second apart and the player appears
        /// on the third; play state, music and unpause follow 3.2 s after the call.
        /// </summary>
        private IEnumerator EnableGamePlayFromPause(){
            yield return new WaitForSeconds(0.2f);

            this.gamePreStartCanvas.SetActive(false);
            this.gamePlayCanvas.SetActive(true);
            this.gameOverCanvas.SetActive(false);
            this.gamePauseCanvas.SetActive(false);
            this.preGameOverCanvas.SetActive(false);
            this.exitCanvas.SetActive(false);
            this.soundManager.PlaySoundFx(GameSoundManager.SoundAssetType.CountDown);
            
            yield return new WaitForSeconds(1f);
        this.soundManager.PlaySoundFx(GameSoundManager.SoundAssetType.CountDown);
            
            yield return new WaitForSeconds(1f);
            this.playerController.Show();
        this.soundManager.PlaySoundFx(GameSoundManager.SoundAssetType.CountDown);

            
            yield return new WaitForSeconds(1f);
            this.game.SetState(GameState.GamePlay);
            this.soundManager.PlayMusic();
            NotificationCenter.DefaultCenter().PostNotification(this, Game.GAME_UNPAUSE_EVENT);
            foreach(Pausable pausable in this.pausables){
                if(pausable != null){
                    pausable.SetUnpause();
                }
            }
        }

        /// <summary>
        /// First start sequence: countdown, intro sounds, then music; play state is set only after
        /// 9.5 s of waits (1+1+1+2+3.5+1).
        /// </summary>
        private IEnumerator EnableGamePlay(){
        
         
            this.gamePreStartCanvas.SetActive(false);
            this.gamePlayCanvas.SetActive(true);
            this.gameOverCanvas.SetActive(false);
            this.gamePauseCanvas.SetActive(false);
            this.preGameOverCanvas.SetActive(false);
            this.exitCanvas.SetActive(false);

            // StopMusic fades the start music out over 2 s; an exception here is printed so that
            // the countdown still runs.
            try{
                this.soundManager.StopMusic(2f);
            }catch(System.Exception ex){
                print(ex.Message);
            }
            
            this.soundManager.PlaySoundFx(GameSoundManager.SoundAssetType.CountDown);
            yield return new WaitForSeconds(1f);
            this.soundManager.PlaySoundFx(GameSoundManager.SoundAssetType.CountDown);
            this.playerController.Show();
            yield return new WaitForSeconds(1f);
            this.soundManager.PlaySoundFx(GameSoundManager.SoundAssetType.CountDown);
            
            yield return new WaitForSeconds(1f);
            // The player is unpaused after the third beep, 6.5 s before the other pausables, while
            // the slide-in and voice line play.
            this.playerController.SetUnpause();
            NotificationCenter.DefaultCenter().PostNotification(this, Game.GAME_START_WILL_ENABLED_EVENT);
            
            this.soundManager.PlaySoundFx(GameSoundManager.SoundAssetType.SlideIn);

            
            yield return new WaitForSeconds(2f);
            this.soundManager.PlaySoundFxRandom(GameSoundManager.SoundAssetType.Palich1, GameSoundManager.SoundAssetType.Palich3);
            
            yield return new WaitForSeconds(3.5f);
            this.soundManager.PlayMusic();
            
            yield return new WaitForSeconds(1f);

            this.game.SetState(GameState.GamePlay);
            
            NotificationCenter.DefaultCenter().PostNotification(this, Game.GAME_UNPAUSE_EVENT);
            
            foreach(Pausable pausable in this.pausables){
                if(pausable != null){
                    pausable.SetUnpause();
                }
            }
        }

        

        
        #region SpawnerDelegate

        /// <summary>
        /// Requests outside play are dropped; the spawn itself runs as a coroutine because rat
        /// spawns first wait two seconds.
        /// </summary>
        public void SpawnObject(Spawner spawner, Transform spawnPointTransform){

            if(this.game.GetState() != GameState.GamePlay) { return; }

            StartCoroutine(SpawnObject(spawner.GetName(), spawner.GetFrequencies(), spawnPointTransform));
        }

        public void DespawnObject(Spawner spawner, Transform objectTransfrom){
            DespawnObject(spawner.GetName(), objectTransfrom);
        }

        /// <summary>
        /// Pilferer delays are random within the Game's current bounds, for example 1 to 3 s with
        /// the default fields; rats come every 10 s and any other spawner every 15 s.
        /// </summary>
        public float GetSpawnDuration(Spawner spawner){
            string name = spawner.GetName();
            if(name == "Pilferer"){
                return Random.Range(this.game.GetSpawnTimeFrom(), this.game.GetSpawnTimeTo());
            }else if(name == "RatPool"){
                return 10f;
            }
            return 15f;
        }


        /// <summary>
        /// Birds and rats depend on how many score items have spawned: with the defaults rats need
        /// 21 and birds 41. Every other spawner may always spawn.
        /// </summary>
        public bool CanSpawn(Spawner spawner){
            
            string name = spawner.GetName();
            if(name == "Bird") {
                return this.game.GetSpawnedItemsAmount() > this.birdsScoreEnable;
            }
            else if(name == "RatPool") {
                 return this.game.GetSpawnedItemsAmount() > this.ratScoreEnable;
            }

            return true;
        }

        /// <summary>
        /// A point is refused while a rat or an event holds it, or when it equals the last recorded
        /// point. Blocked points return before recording, and repeated ones are recorded again, so
        /// asking for A, A, B gives true, false, true.
        /// </summary>
        public bool CanUseSpawnPoint(Spawner spawner, Transform pointTransform){

            if(this.ratBlockedSpawnPoint == pointTransform){
                return false;
            }

            
            if(this.eventBlockedSpawnPoint == pointTransform){
                return false;
            }

            bool output = this.previousSpawnPoint != pointTransform;
            this.previousSpawnPoint = pointTransform;
            return output;

        }

        #endregion


        #region Spawner

        /// <summary>
        /// Picks a prefab index from the spawner's frequencies and spawns from the pool named after
        /// the spawner. It copies the spawn point's scale signs onto the item, then registers the
        /// item as pausable, spawnable and sound source and, for score items, in the spawn count.
        /// </summary>
        public IEnumerator SpawnObject(string name, List<float> frequencies, Transform spawnPointTransform){


            // A rat keeps its point reserved for two seconds before it appears, so
            // CanUseSpawnPoint refuses that point to other spawners in the meantime.
            if(name =="RatPool"){
                this.ratBlockedSpawnPoint = spawnPointTransform;
                yield return new WaitForSeconds(2f);
                this.ratBlockedSpawnPoint = null;
            }
            // The drawn index must be a valid position in the pool's prefab collection.
            int index = RandomFromDistribution.RandomChoiceFollowingDistribution(frequencies);

            


            Transform prefab;
            string prefabName = name;
            // Until 30 score items have spawned, Pilferers always use the pool's first prefab and
            // ignore the drawn index.
            if(prefabName == "Pilferer" && this.game.GetSpawnedItemsAmount() < 30) {
                prefab = PoolManager.Pools[prefabName].prefabs.Values.ElementAt(0); 
            } else {
                prefab = PoolManager.Pools[prefabName].prefabs.Values.ElementAt(index);
            }
            Transform spawnedItem;
            if(this.isFirstSpawn){
                spawnedItem = PoolManager.Pools[prefabName].Spawn(prefab, this.firstSpawnTransform.position, this.firstSpawnTransform.rotation);
                // Mirrors the item to match the spawn point; see GetTransform.
                spawnedItem.localScale = GetTransform(this.firstSpawnTransform.localScale, spawnedItem.localScale);
                this.isFirstSpawn = false;
            }else{
                spawnedItem = PoolManager.Pools[prefabName].Spawn(prefab, spawnPointTransform.position, spawnPointTransform.rotation);
                spawnedItem.localScale = GetTransform(spawnPointTransform.localScale, spawnedItem.localScale);
            }
            
            // When the component is missing, a null entry is added once. Contains stops pooled
            // items that respawn from being listed twice.
            var pausable = spawnedItem.gameObject.GetComponent(typeof(Pausable)) as Pausable;
            if(!this.pausables.Contains(pausable)){
                 this.pausables.Add(pausable);
            }

            var spawnable = spawnedItem.gameObject.GetComponent(typeof(Spawnable)) as Spawnable;
            if(spawnable != null){
                spawnable.OnSpawn(this);
            }

            var holder = spawnedItem.gameObject.GetComponent(typeof(SoundListenerHolder)) as SoundListenerHolder;
            if(holder != null){
                holder.SetSoundListener(this);
            }

            // Only items with a ScoreItem raise the count that CanSpawn and the spawn speed-up
            // use.
            var spawnedScoreItem = spawnedItem.gameObject.GetComponent(typeof(ScoreItem)) as ScoreItem;
            if(spawnedScoreItem != null){
                IncreaseSpawnItems();
            }
            
            yield return null;
        }

        /// <summary>
        /// Keeps dest's magnitudes but takes each axis sign from source, so a mirrored spawn point
        /// flips the item: source (-1, 1, 1) with dest (2, 2, 1) gives (-2, 2, 1).
        /// </summary>
        private Vector3 GetTransform(Vector3 source, Vector3 dest){
            return new Vector3(
            Mathf.Sign(source.x) * Mathf.Abs(dest.x), 
            Mathf.Sign(source.y) * Mathf.Abs(dest.y), 
            Mathf.Sign(source.z) * Mathf.Abs(dest.z));
        }

        /// <summary>
        /// The pool name must match the spawner name used when spawning.
        /// </summary>
        public void DespawnObject(string name, Transform objectTransfrom){

            PoolManager.Pools[name].Despawn(objectTransfrom);

        }

        /// <summary>
        /// Every tenth counted item shortens the spawn time, for example at counts 10, 20 and 30.
        /// </summary>
        private void IncreaseSpawnItems(){
            this.game.IncreaseSpawnItems();
            if(this.game.GetSpawnedItemsAmount() % 10 == 0) {
                this.game.DecreaseTimeSpawn();
            }
        }

        #endregion

        /// <summary>
        /// Started after each collected score item. In the pre-event state it reserves the
        /// top-right spawn point. When the Game allows an event, it posts the speed increase, plays
        /// a Palich line after 0.2 s and frees the point 3.5 s later. If no event follows, the
        /// point stays reserved until a later call frees it.
        /// </summary>
        IEnumerator ShowPalich(){

            
            if(this.game.IsPreEventState() && this.eventBlockedSpawnPoint == null){
                this.eventBlockedSpawnPoint = this.topRightSpawnPoint;
            }

            if(this.game.CanShowSpawnEvent()){

                NotificationCenter.DefaultCenter().PostNotification(this, Game.GAME_SPEED_INCREASE_EVENT);
                yield return new WaitForSeconds(0.2f);
                this.soundManager.PlaySoundFxRandom(GameSoundManager.SoundAssetType.Palich1, GameSoundManager.SoundAssetType.Palich3);

                yield return new WaitForSeconds (3.5f);
                this.eventBlockedSpawnPoint = null;
            }
        }

        #region CollectDelegate

        /// <summary>
        /// Acts on the collected object's component: a score item adds its value, while litter and
        /// rats cost a life and 5 points. Score listeners get the new score after each change.
        /// </summary>
        public void OnObjectWasCollected(GameObject _gameObject){

            if(this.game.GetState() != GameState.GamePlay) { return; }

           var scoreItem = _gameObject.GetComponent<ScoreItem>();

            if(scoreItem != null){

                if(this.game.GetState() == GameState.GamePlay){
                    this.game.AddScore(scoreItem.scoreValue);

                    for(int i = 0, len = this.scoreListeners.Count; i < len; ++i){
                        var scoreListener = this.scoreListeners[i];
                        scoreListener.ScoreWasUpdated(this.game.GetScore());    
                    }
                    
                    this.soundManager.PlaySoundFx(GameSoundManager.SoundAssetType.Collected);
                    StartCoroutine("ShowPalich");
                }
                        
                // Score items go back to the ScoreItems pool.
                PoolManager.Pools["ScoreItems"].Despawn(scoreItem.transform);

            }else{

                var litterItem = _gameObject.GetComponent<LitterItem>();
                if(litterItem != null){
                    if(this.game.GetState() == GameState.GamePlay){
                        StartCoroutine("DecreaseLive");
                        this.game.ReduceScore(5);
                        for(int i = 0, len = this.scoreListeners.Count; i < len; ++i){
                            var scoreListener = this.scoreListeners[i];
                            scoreListener.ScoreWasUpdated(this.game.GetScore());    
                        }
                        this.soundManager.PlaySoundFx(GameSoundManager.SoundAssetType.BreakObject);
                    }

                    // Litter can be pooled or a plain scene object; pooled litter is despawned and
                    // anything else is deactivated.
                    if(PoolManager.Pools["ScoreItems"].IsSpawned(_gameObject.transform)){
                        PoolManager.Pools["ScoreItems"].Despawn(_gameObject.transform);
                    }else{
                        _gameObject.SetActive(false);
                    }
                    
                }else{
                    var rat = _gameObject.GetComponent<Rat>();
                    if(rat != null){
                        StartCoroutine("DecreaseLive");
                        this.game.ReduceScore(5);
                        for(int i = 0, len = this.scoreListeners.Count; i < len; ++i){
                            var scoreListener = this.scoreListeners[i];
                            scoreListener.ScoreWasUpdated(this.game.GetScore());    
                        }
                         this.soundManager.PlaySoundFx(GameSoundManager.SoundAssetType.BreakObject);
                        PoolManager.Pools["RatPool"].Despawn(_gameObject.transform);
                    }
                }
                
                         
            }
        }

        #endregion

        #region DamageListener

        /// <summary>
        /// Called by Killer. A score item costs a life during play and is always despawned. Litter
        /// that came from the ScoreItems pool is despawned after 0.75 s, birds go back to their
        /// pool, and anything else is ignored.
        /// </summary>
        public void OnDamage(GameObject gameObject){

            var scoreItem = gameObject.GetComponent<ScoreItem>();
            if(scoreItem != null){

                if(this.game.GetState() == GameState.GamePlay){
                    StartCoroutine("DecreaseLive");
                    this.soundManager.PlaySoundFx(GameSoundManager.SoundAssetType.BreakObject);
                }
                PoolManager.Pools["ScoreItems"].Despawn(gameObject.transform);

            }else{

                var litterItem = gameObject.GetComponent<LitterItem>();
                if(litterItem != null){
                    
                    if(PoolManager.Pools["ScoreItems"].IsSpawned(litterItem.transform)){
                        
                        StartCoroutine(RemoveLitter(litterItem));

                    }
                    
                }else{
                    var birdItem = gameObject.GetComponent<BirdItem>();
                    if(birdItem != null){
                        PoolManager.Pools["Bird"].Despawn(gameObject.transform);
                    }
                }
                
                         
            }
        }

        private IEnumerator RemoveLitter(LitterItem item){
             yield return new WaitForSeconds(0.75f);
            PoolManager.Pools["ScoreItems"].Despawn(item.transform);
        }

        #endregion

        /// <summary>
        /// Removes one life and updates the live listeners. On death the state changes at once and
        /// the end music and a game-over line play; after gameOverDuration, the pre-game-over
        /// canvas appears only if a non-skippable ad is loaded and resurrection is still allowed,
        /// and otherwise the game is over.
        /// </summary>
        private IEnumerator DecreaseLive(){

            this.game.DecreaseLive (1);
            foreach(LiveListener listener in this.liveListeners){
                listener.LiveAmountWasChanged(this.game.GetLivesAmount());
            }

            if(!this.game.isAlive()){
                if(this.game.canResurrect()){
                    // The state is set before the wait, so the GamePlay checks in the collect and
                    // damage handlers stop scoring and life loss during it.
                    this.game.SetState(GameState.PreGameOver);
                }else{
                    this.game.SetState(GameState.GameOver);
                }
                this.soundManager.EndMusic();
                this.soundManager.PlayGameOverRandomReplic();
                NotificationCenter.DefaultCenter().PostNotification(this, Game.GAME_OVER_STATE_CHANGED);
                yield return new WaitForSeconds(this.gameOverDuration);
                this.soundManager.StopMusic(2f);
                if(adCommercial.isLoaded(AdCommercialType.NonSkippable) && this.game.canResurrect())
                {
                    SetPreGameOver();
                }else{
                    SetGameOver();    
                }
                
            }else{
                this.soundManager.PlayRandomReplics();
            }
        }

        #region AdCommercialListnerImpl
            /// <summary>
            /// Stops all sound before the ad; the ad callbacks below decide between resurrecting
            /// and resuming.
            /// </summary>
            public void WatchCommercialVideo(){
                this.soundManager.StopAll();
                this.adCommercial.Show(AdCommercialType.NonSkippable);
            }       

            public void OnAdCommercialLoaded ()
                {
                    Debug.Log("OnAdCommercialLoaded");
                }
                
                public void OnAdCommercialFailedToLoad ()
                {
                    Debug.Log("OnAdCommercialFailedToLoad");
                }
                
                public void OnAdCommercialShown ()
                {
                }
                
                /// <summary>
                /// Resumes only when the game is alive again, as it is after OnAdCommercialFinished
                /// has run Ressurect; otherwise the current state stays.
                /// </summary>
                public void OnAdCommercialClosed ()
                {

                    if(this.game.isAlive()){
                        SetResumeGame();
                    }
                }
                
                public void OnAdCommercialFinished ()
                {
                    Ressurect();
                }

                /// <summary>
                /// Restores lives through Game, resets spawn timing with RestoreTimeSpawn and
                /// clears every score item from the field before the live listeners see the new
                /// count.
                /// </summary>
                private void Ressurect (){
                    this.game.Resurrect();
                    this.game.RestoreTimeSpawn();
                    PoolManager.Pools["ScoreItems"].DespawnAll();
                    foreach(LiveListener listener in this.liveListeners){
                        listener.LiveAmountWasChanged(this.game.GetLivesAmount());
                    }
                }
        #endregion

        #region ScoreReadListenerImpl
        
            public int GetScore(){
                return this.game.GetScore();
            }

            public int GetHighscore(){
                return this.game.GetHighscore();
            }

        #endregion

        #region SoundListener_impl

        /// <summary>
        /// Spawned objects that received this controller as their sound listener play their effects
        /// through the shared sound manager.
        /// </summary>
        public void SoundListenerPlaySound (GameSoundManager.SoundAssetType assetType){
            this.soundManager.PlaySoundFx(assetType);
        }

        #endregion

        #region CBRessurectDelegate_impl

        public bool CanResurrectPlayer(){
            return this.game.canResurrect();
        }

        public void BeginResurrectPlayer (){
        }

        public int GetAvailableResurrectTimes(){
            return this.game.GetAvailableResurrectTimes();
        }

        public int GetPossibleResurrectTimes(){
            return this.game.GetPossibleResurrectTimes();
        }

        #endregion

        
    }
}
