/*
 * Each time it is enabled, it requests scores for its leaderboard and, when they arrive, rebuilds
 * the container with one row per score.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;

namespace SylaVio
{
    public class LeaderBoardView : MonoBehaviour
    {
        public LeaderboardType leaderboard;

        public Transform container;

        public GameObject rowObject;

        void OnEnable () {
            FRSingleton<SocialManager>.Instance.LoadScores(this.leaderboard, OnLeaderboardLoaded);
        }

        #region Unity message API

        private void OnLeaderboardLoaded(IScore[] scores)
        {
            // Cleanup old items
            for(int i = 0; i < this.container.childCount; i++) {
                // Destroy takes effect at the end of the frame, so childCount stays fixed while
                // this loop runs.
                Destroy(this.container.GetChild(i).gameObject);
            }

            foreach(IScore score in scores) {
                GameObject rowObject = Instantiate(this.rowObject, this.container);
                // Resets the row's local scale to one after parenting it to the container.
                rowObject.transform.localScale = Vector3.one;

                LeaderBoardItemPresenter leaderBoardItemPresenter = rowObject.GetComponent<LeaderBoardItemPresenter>();
                leaderBoardItemPresenter.SetScoreItem(score);
            }
        }

        #endregion
    }
}
