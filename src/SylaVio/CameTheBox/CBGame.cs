/*
 * Holds one run's score, high score, back-step counter and idle timer, plus the player, map and
 * leaderboard type it was built with. The score only rises: SetScore keeps the larger value, and
 * IsScoreChanged reports whether a value would raise it. The high score is raised from loaded data
 * through SetHighscore or from the current score through SetCurrentScoreAsHighScore, and is never
 * lowered. scoreObservable uses UniRx ObserveEveryValueChanged, which checks score each frame and
 * emits when it differs.
 */
using Newtonsoft.Json;
using System;
using UniRx;

namespace SylaVio.CameTheBox
{
    public class CBGame : LeaderbordTypeHolder
    {
        public IObservable<int> scoreObservable;

        private LeaderboardType leaderboardType;
        private int stepBackCount;
        private int score;
        private int highscore;
        private float currentTime;
        private float timeOutDuration;
        private CBPlayer player;
        private CBMap map;

        public CBGame(CBPlayer player, CBMap map, LeaderboardType leaderboardType)
        {
            this.player = player;
            this.map = map;

            this.score = 0;
            this.highscore = 0;
            this.currentTime = 0;
            this.timeOutDuration = CBConstants.timeOutDuration;

            scoreObservable = this.ObserveEveryValueChanged(x => x.score);
            this.leaderboardType = leaderboardType;
        }

        public void IncreaseStepBack()
        {
            stepBackCount++;
        }

        public void ResetStepback()
        {
            stepBackCount = 0;
        }

        public int GetStepBackCount()
        {
            return stepBackCount;
        }

        public CBPlayer GetPlayer()
        {
            return player;
        }

        public CBMap GetMap()
        {
            return map;
        }

        /// <summary>
        /// The comparison is strict, so equalling the stored high score does not count.
        /// </summary>
        public Boolean isHighScore()
        {
            return score > highscore;
        }

        public void SetHighscore(int value)
        {
            if(value > highscore)
            {
                highscore = value;
            }
        }

        public void SetCurrentScoreAsHighScore()
        {
            if (isHighScore()) {
                highscore = score;
            }
        }

        public int GetHighscore()
        {
            return highscore;
        }

        public int GetScore()
        {
            return score;
        }

        public void SetScore(int value)
        {
            // Example: with a score of 7, moving back to row 5 calls SetScore(5), and the score
            // stays 7.
            score = Math.Max(value, score);
        }

        public Boolean IsScoreChanged(int value)
        {
            return value > score;
        }

        public float GetTimeOutDuration()
        {
            return timeOutDuration;
        }

        public void ResetCurrentTime()
        {
            this.currentTime = 0;
        }

        public float GetCurrentTime()
        {
            return currentTime;
        }

        public void SetCurrentTime(float value)
        {
            this.currentTime = value;
        }

        public LeaderboardType GetLeaderboardType() {
            return leaderboardType;
        }

    }
}
