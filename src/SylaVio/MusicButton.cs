/*
 * Button that toggles music on the linked sound manager and shows the current state in its label.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SylaVio
{
    public class MusicButton : MonoBehaviour
    {
        public GameSoundManager soundManager;
        public Text label;

	    // Use this for initialization
	    void Start ()
        {
            this.SetTextButton();
	    }

        private void SetTextButton()
        {
            string textStr = this.soundManager.isMusicEnabled() ? "вкл." : "выкл.";
            this.label.text = "Музыка " + textStr;
        }

        public void ToggleState()
        {
            if (this.soundManager.isMusicEnabled())
            {
                this.soundManager.DisableMusic();
            }
            else
            {
                this.soundManager.EnableMusic();
            }

            // The label is rebuilt from the manager's state after toggling, so it shows what the
            // manager reports rather than a local flag.
            this.SetTextButton();
        }
    }
}
