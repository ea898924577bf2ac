/*
 * Shows the score and the life icons during play, reacting to score and life callbacks, and hides
 * the life container while paused.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SylaVio
{
    public class GamePlayView : MonoBehaviour, LiveListener, Pausable, ScoreListener
    {
        public Text scoreText;
        public GameObject[] livesSprites;

        public GameObject liveContainer;

        #region MonoBehaivour implementation

        private void Start()
        {
            // The score stays hidden until the first ScoreWasUpdated call enables it.
            scoreText.enabled = false;
            scoreText.text = "00000";

            foreach (GameObject livesSprite in livesSprites)
            {
                livesSprite.SetActive(false);
            }
        }

        #endregion

        #region Score Listener implementation

        public void ScoreWasUpdated(int value)
        {
            if (!scoreText.enabled)
            {
                scoreText.enabled = true;
            }

            // Pads to at least four digits: 42 shows as 0042, while 12345 keeps all five.
            scoreText.text = value.ToString("0000");
        }

        #endregion

        #region Live listener implementation

        public void LiveAmountWasChanged(int value)
        {
            int totalLives = this.livesSprites.Length;
            if (totalLives == 0) { return; }

            // Icons below index current are shown. With 3 icons and value 1, current is 2, so
            // icons 0 and 1 show; any value of 3 or more hides them all.
            int current = Mathf.Max(this.livesSprites.Length - value, 0);

            for (int i = 0; i < totalLives; i++)
            {
                livesSprites[i].SetActive(i < current);
            }
        }

        #endregion

        #region Pausable implementation

        public void SetPause()
        {
            this.liveContainer.SetActive(false);
        }

        public void SetUnpause()
        {
            this.liveContainer.SetActive(true);
        }

        #endregion
    }
}
