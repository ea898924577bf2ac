/*
 * Button that toggles sound effects on the linked sound manager and shows the current state in its
 * label.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SylaVio
{
    public class SoundButton : MonoBehaviour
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
            string textStr = this.soundManager.isSFXEnabled() ? "вкл." : "выкл.";
            this.label.text = "Звуки " + textStr;
        }

        public void ToggleState()
        {
            if (this.soundManager.isSFXEnabled())
            {
                this.soundManager.DisableSFX();
            }
            else
            {
                this.soundManager.EnableSFX();
            }

            // The label is rebuilt from the manager's state after toggling, so it shows what the
            // manager reports rather than a local flag.
            this.SetTextButton();
        }
    }
}
