/*
 * Plays speech animations on its Animator when it observes the game-start and speed-increase
 * notifications.
 */
using UnityEngine;

namespace SylaVio
{
    public class PalichView : MonoBehaviour
    {
        Animator _animator;

        void Awake()
        {
            // Cached in Awake so it exists before Start registers for the notifications whose
            // handlers fire the triggers.
            this._animator = GetComponent<Animator>();
        }

        // Use this for initialization
        void Start ()
        {
            NotificationCenter.DefaultCenter().AddObserver(this, Game.GAME_START_WILL_ENABLED_EVENT);
            NotificationCenter.DefaultCenter().AddObserver(this, Game.GAME_SPEED_INCREASE_EVENT);        
        }

        #region Unity event message API

        private void OnStartWillEnabled()
        {
            this._animator.SetTrigger("SpeachWithText");
        }

        private void OnSpeedIncreaseEvent ()
        {
            this._animator.SetTrigger("SpeachWithoutText");          
        }

        #endregion
    }
}
