/*
 * Holds one play session's mutable state on a Unity ScriptableObject asset: current and best
 * score, lives and resurrections, the current GameState, the leaderboard type, and the bounds of
 * the spawn interval. DecreaseTimeSpawn narrows the spawn interval step by step, with the step
 * shrinking as calls accumulate, and RestoreTimeSpawn widens it again. Score milestones drive
 * spawn events: IsPreEventState reports the last few points before each multiple of
 * eventScoreAmount, and CanShowSpawnEvent fires once per milestone by recording it in
 * lastSpawnEvent.
 */
using UnityEngine;

namespace SylaVio{
    public class Game : ScriptableObject, IGameState, LiveInterface, ScoreHandler, LeaderbordTypeHolder
    {
        public static string GAME_PAUSE_EVENT = "OnGamePause";
        public static string GAME_UNPAUSE_EVENT = "OnGameUnpause";
        
        public static string PLAYER_DEATH = "OnPlayerDeath";
        public static string GAME_PLAY_STATE_CHANGED = "OnGamePlay";
        public static string GAME_OVER_STATE_CHANGED = "OnGameOver";
        public static string GAME_START_WILL_ENABLED_EVENT = "OnStartWillEnabled";
        public static string GAME_SPEED_INCREASE_EVENT = "OnSpeedIncreaseEvent";
        public static string GAME_SPAWN_PAUSE_EVENT = "OnSpawnPauseEvent";
        public static string GAME_SPAWN_UNPAUSE_EVENT = "OnSpawnUnPauseEvent";

        public LeaderboardType leaderboardType;

        private int score = 0;
        private int highscore = 0;
        private int lives = 3;

        /// <summary>
        /// Lower and upper bounds of the spawn interval; DecreaseTimeSpawn moves a bound only while
        /// the result stays strictly above spawnTimeFromMin or spawnTimeToMin.
        /// </summary>
        private float spawnTimeFrom = 1f;
        private float spawnTimeTo = 2f;

        private float defaultSpawnTimeDecrease = 0.05f;
        private float spawnTimeDecrease = 0.05f;

        private float spawnTimeFromMin = 0.5f;
        private float spawnTimeToMin = 0.9f;

        /// <summary>
        /// Counts DecreaseTimeSpawn calls and is never lowered here; with decreaseAmount starting
        /// at 8 and growing by 2, the step shrinks on call 8, then on every second call (10, 12,
        /// ...).
        /// </summary>
        private int decreaseCurrentAmount = 0;
        private int currentFactorDivider = 1;

        private int factorDivider = 5;
        private int decreaseAmount = 8;
        private int decreaseAmountStep = 2;

        private int spawnedItems = 0;
        private int lastSpawnEvent = 0;

        /// <summary>
        /// possibleResurrectTimes is the total allowed; availableResurrectTimes is how many remain.
        /// </summary>
        private int possibleResurrectTimes = 3;
        private int availableResurrectTimes = 3;

        private GameState state;
        private int eventScoreAmount = 100;


        public int GetPossibleResurrectTimes(){
            return possibleResurrectTimes;
        }
        /// <summary>
        /// Returns the number of the next resurrection rather than the remaining count: 3 and 3
        /// give 1, and after one Resurrect it gives 2.
        /// </summary>
        public int GetAvailableResurrectTimes(){
            return (possibleResurrectTimes - availableResurrectTimes)+1;
        }
        public bool canResurrect(){
            return availableResurrectTimes > 0;
        }
        /// <summary>
        /// Sets lives to exactly one, whatever they were, and uses up one resurrection; it does not
        /// check canResurrect itself.
        /// </summary>
        public void Resurrect(){
            lives = 1;
            availableResurrectTimes--;
        }




        public void IncreaseLive(int value){
            lives += value;
        }

        /// <summary>
        /// Lives are clamped at zero, so isAlive, which tests only for exactly zero, turns false.
        /// </summary>
        public void DecreaseLive(int value){
            lives -= value;

            if(lives < 0)
                lives = 0;
        }

        public bool isAlive(){

            if(lives == 0)
             return false;
            else
             return true;
        }

        public int GetLivesAmount(){
            return lives;
        }




        
        public void ResetScore(){
            score = 0;
        }

        public void AddScore(int value){
            score += value;
        }
        
        public int GetScore(){
            return score;
        }

        public bool isHighScore(){
            if(score > highscore)
                return true;   
            else
                return false;    
        }

        /// <summary>
        /// Only ever raises the stored best score; lower values are ignored.
        /// </summary>
        public void SetHighscore(int value){
            if(value > highscore)
                highscore = value;
        }
        public void SetCurrentScoreAsHighScore(){
            if(isHighScore())
                highscore = score;
        }

        public int GetHighscore(){
            return highscore;
        }
        /// <summary>
        /// Score never drops below zero; reducing 30 by 50 leaves 0.
        /// </summary>
        public void ReduceScore(int value){
            score -= value;

            if(score < 0)
                score = 0;
        }





        public void SetState(GameState value){
            state = value;
        }
        public GameState GetState(){
            return state;
        }








        public float GetSpawnTimeFrom(){
            return spawnTimeFrom;
        }
        public float GetSpawnTimeTo(){
            return spawnTimeTo;
        }

        public void SetSpawnTimeFrom(float value){
            spawnTimeFrom = value;
        }
        public void SetSpawnTimeTo(float value){
            spawnTimeTo = value;
        }

        /// <summary>
        /// The counter is bumped before the check, so on call 8 the divider goes 1 to 5 and the
        /// step 0.05 to 0.01 before that call subtracts. On later steps the divider becomes 10 and
        /// then 15, giving 0.005 and about 0.0033.
        /// </summary>
        public void DecreaseTimeSpawn(){
            decreaseCurrentAmount++;

            if(decreaseCurrentAmount >= decreaseAmount)
            {
                decreaseAmount += decreaseAmountStep;

                if(currentFactorDivider == 1)
                    currentFactorDivider = factorDivider;
                else
                    currentFactorDivider += factorDivider;

                spawnTimeDecrease = defaultSpawnTimeDecrease / currentFactorDivider;
            }

            // From 1.0, the first seven calls take 0.05 each, leaving about 0.65.
            var nextFrom = spawnTimeFrom - spawnTimeDecrease;

            if(spawnTimeFromMin < nextFrom)
                spawnTimeFrom = nextFrom;

            var nextTo = spawnTimeTo - spawnTimeDecrease;

            if(spawnTimeToMin < nextTo)
                spawnTimeTo = nextTo;
        }


        /// <summary>
        /// Adds the current step back to both bounds; there is no upper cap, only the same strict
        /// minimum check. The divider is adjusted only while decreaseCurrentAmount is still zero.
        /// </summary>
        public void RestoreTimeSpawn(){
            if(decreaseCurrentAmount == 0){
                decreaseAmount -= decreaseAmountStep;

                if(currentFactorDivider == factorDivider)
                    currentFactorDivider = 1;
                else
                    currentFactorDivider -= factorDivider;

                spawnTimeDecrease = defaultSpawnTimeDecrease / currentFactorDivider;
            }

            var nextFrom = spawnTimeFrom + spawnTimeDecrease;

            if(spawnTimeFromMin < nextFrom)
                spawnTimeFrom = nextFrom;

            var nextTo = spawnTimeTo + spawnTimeDecrease;

            if(spawnTimeToMin < nextTo)
                spawnTimeTo = nextTo;
        }

        public int GetSpawnedItemsAmount(){
            return spawnedItems;
        }

        public void IncreaseSpawnItems(){
            spawnedItems++;
        }

        public bool IsPreEventState(){

              // Points left until the next multiple of eventScoreAmount: a score of 197 gives 3,
              // which counts as pre-event, while 200 gives 100, which does not.
              var next = eventScoreAmount - score % eventScoreAmount;

              if(next > 4)
                return false;
             
             // Once a milestone has fired, the score must pass lastSpawnEvent before another
             // warning.
             if(score <= lastSpawnEvent)
                return false;
                return true;
        }

        public bool CanShowSpawnEvent(){

             // Fires only on exact multiples above zero and above the last fired milestone.
             if(score % eventScoreAmount != 0)
                return false;

             if(score == 0)
                return false;
             
             if(score <= lastSpawnEvent)
                return false;
                
           

             // Recording the milestone makes repeated calls at the same score return false.
             lastSpawnEvent = score;


             return true;
        }


        public void SetLeaderboardType(LeaderboardType value){
            leaderboardType = value;
        }
        public LeaderboardType GetLeaderboardType(){
            return leaderboardType;
        }
    }
}
