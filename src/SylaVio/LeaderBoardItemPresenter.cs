/*
 * Displays one leaderboard entry by copying a score's rank, user ID and formatted value into three
 * text fields.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;

namespace SylaVio
{
    public class LeaderBoardItemPresenter : MonoBehaviour
    {
        public Text rank;
        public Text title;
        public Text value;

        public void SetScoreItem(IScore score)
        {
            this.rank.text = score.rank.ToString();
            this.title.text = score.userID;
            this.value.text = score.formattedValue;
        }
    }
}
