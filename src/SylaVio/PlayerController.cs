/*
 * Moves the player character between four poses in response to input actions. It fires Animator
 * triggers for height changes and mirrors the sprite by flipping the x scale for side changes.
 * Input is ignored while paused or while locked after game over; a game-play notification unlocks
 * it and resets the pose to TopRight. The pose lives in a Player instance created in Start, which
 * each move action reads before writing. Collecting an object plays a catch animation and, for
 * objects tagged Heavy, shows particles for three seconds.
 */
using UnityEngine;
using System.Collections;

namespace SylaVio
{
    public class PlayerController : MonoBehaviour, Pausable, CollectListener
    {
        public GameSoundManager soundManager;
        public GameObject particlesObject;

        private Animator _animator;
        private Player player;

        private bool pause = false;
        private bool locked = false;

        /// <summary>
        /// Positive x faces right; leftScale mirrors the sprite horizontally.
        /// </summary>
        private Vector3 rightScale = Vector3.one;
        private Vector3 leftScale = new Vector3(-1f, 1f, 1f);

        #region MonoBehaviour implementation

        void Start () {
            // Created here, so the move actions and Show depend on Start having run.
            player = ScriptableObject.CreateInstance(typeof(Player)) as Player;
            _animator = GetComponent<Animator>();

            NotificationCenter.DefaultCenter().AddObserver(this, Game.GAME_PLAY_STATE_CHANGED);
            NotificationCenter.DefaultCenter().AddObserver(this, Game.GAME_OVER_STATE_CHANGED);
        }

        #endregion

        #region Movement

        public void MoveToTopRightAction()
        {
            if(pause || locked) { return; }

            if(player.GetPose() == PlayerPose.TopRight) { return; }

            // Clears a pending catch so it does not play after the move.
            _animator.ResetTrigger("Catch");       
            // Only a change of row needs an animation, so moving from TopLeft is just a flip. From
            // BottomLeft, the TopPosition trigger fires and the scale flips to the right.
            if(player.GetPose() != PlayerPose.TopLeft) {
                _animator.SetTrigger("TopPosition");         
            }

            if(player.isLeftPosition()) {
                transform.localScale = rightScale;    
            }

            player.SetPose(PlayerPose.TopRight);
        }

        public void MoveToBottomRightAction()
        {    
            if(pause || locked) { return; }

            if(player.GetPose() == PlayerPose.BottomRight) { return; }

            _animator.ResetTrigger("Catch");
            if(player.GetPose() != PlayerPose.BottomLeft) {
                _animator.SetTrigger("BottomPosition");
            }

            if(player.isLeftPosition()) {
                transform.localScale = rightScale;    
            }

            player.SetPose(PlayerPose.BottomRight);
        }

        public void MoveToTopLeftAction()
        {
            if(pause || locked) { return; }

            if(player.GetPose() == PlayerPose.TopLeft) { return; }

            _animator.ResetTrigger("Catch");       
            if(player.GetPose() != PlayerPose.TopRight) {
                _animator.SetTrigger("TopPosition");
            }

            if(player.isRightPosition()) {
                transform.localScale = leftScale;    
            }
            player.SetPose(PlayerPose.TopLeft);
        }

        public void MoveToBottomLeftAction()
        {
            if(pause || locked) { return; }

            if(player.GetPose() == PlayerPose.BottomLeft) { return; }
            
            _animator.ResetTrigger("Catch");
            if(player.GetPose() != PlayerPose.BottomRight) {
                _animator.SetTrigger("BottomPosition");        
            }

            if(player.isRightPosition()) {
                transform.localScale = leftScale;    
            }
            player.SetPose(PlayerPose.BottomLeft);
        }

        #endregion 

        public void SetPause()
        {
            this.pause = true;

            // Setting the animator speed to zero halts animations without losing their state.
            _animator.speed = 0f;
        }

        public void SetUnpause()
        {
            this.pause = false;

            _animator.speed = 1f;
        }

        #region CollectListener implementation

        public void OnObjectWasCollected(GameObject gameObject)
        {
            _animator.SetTrigger("Catch");

            // The particles run in a coroutine that hides them again after three seconds.
            if(gameObject.tag == "Heavy") {
                StartCoroutine("EnableParticles");
            }
        }

        #endregion

        public void Hide()
        {
            // Zero scale hides the sprite without deactivating the object, so its coroutines and
            // listeners keep working.
            transform.localScale = Vector3.zero;
        }

        public void Show()
        {
            if(player.isRightPosition()) {
                transform.localScale = rightScale;
            } else {
                transform.localScale = leftScale;
            }

            // Animator speed returns to 1 here even if SetPause froze it.
            _animator.speed = 1f;
        }

        private IEnumerator EnableParticles()
        {
            particlesObject.SetActive(true);

            yield return new WaitForSeconds(3f);

            particlesObject.SetActive(false);
        }

        private void OnGamePlay()
        {
            locked = false;
            _animator.ResetTrigger("Catch");
            _animator.SetTrigger("TopPosition");    
            
            if(player.isLeftPosition()) {
                transform.localScale = rightScale;    
            } 
            player.SetPose(PlayerPose.TopRight);
        }

        private void OnGameOver()
        {
            // Locking blocks every move action until OnGamePlay clears it.
            locked = true;
            _animator.SetTrigger("Loose");
        }
    }
}
