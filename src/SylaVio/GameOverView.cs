/*
 * Fills the game-over screen with the current and best score from a ScoreReader on a linked
 * object, and opens or hides the leaderboard.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SylaVio
{
    public class GameOverView : MonoBehaviour
    {
        public GameObject scoreReaderObject;
        public GameObject leadersObject;

        public Text scoreLabel;
        public Text bestscoreLabel;

        private ScoreReader scoreReader;

        #region MonoBehaivour implementation

        void Start ()
        {
            // The leaders panel is hidden before the checks run, so it stays hidden even if setup
            // throws.
            leadersObject.SetActive(false);

            if(scoreReaderObject == null) {
                throw new UnityException("Score reader object is null");
            }

            // Start throws if the object is missing or has no ScoreReader, so the labels below
            // always have a reader.
            this.scoreReader = scoreReaderObject.GetComponent(typeof(ScoreReader)) as ScoreReader;
            if(this.scoreReader == null) {
                throw new UnityException("Score Reader is invalid");     
            }

            this.scoreLabel.text = "Текущий\n" + this.scoreReader.GetScore();
            this.bestscoreLabel.text = "Лучший\n" + this.scoreReader.GetHighscore();
        }

        #endregion

        #region Actions

        public void ShowLeaders()
        {
            FRSingleton<SocialManager>.Instance.ShowLeaderboard(LeaderboardType.BeardyCatchTheBottle);
        }

        public void HideLeaders()
        {
            this.leadersObject.SetActive(false);
        }

        #endregion
    }
}
