/*
 * Shows the player and keeps it visually behind the model position. Position callbacks set a world
 * target and the walk animation axis. Update eases toward that target until close enough, then
 * zeroes the animation speeds. State callbacks switch between dead and alive. A collision with an
 * object tagged "Vehicle" records which side it came from and asks the controller to kill the
 * player.
 */
using UnityEngine;

namespace SylaVio.CameTheBox
{
    public class CBPlayerView : MonoBehaviour, MovableListener, PlayerStateListener
    {
        public Animator animator;
        public Collider2D collider;

        CBPlayerController controller;
        CBPlayer player;

        Vector3 targetPosition;

        bool needMove;

        Vector3 velocity;

        /// <summary>
        /// Distance in world units below which Update stops easing and zeroes SpeedX and SpeedY.
        /// </summary>
        float stopDistanceValue = 0.01f;

        /// <summary>
        /// Side the fatal vehicle came from, set in OnCollisionEnter2D and starting as bottom.
        /// </summary>
        CBDirection deadDirection = CBDirection.bottom;

    	void Start () {
    	
    	}

    	void Update () {

            if (needMove == false) {
                return;
            }

            // The player's duration is the SmoothDamp smooth time, and velocity carries over
            // between frames, so the view trails the model target by roughly that time.
            transform.position = Vector3.SmoothDamp(transform.position,
                targetPosition,
                ref velocity,
                player.GetDuration());
            
            if (Vector3.Distance(transform.position, targetPosition) < stopDistanceValue) {
                needMove = false;
                animator.SetInteger("SpeedX", 0);
                animator.SetInteger("SpeedY", 0);
            }
    	}

        public void Init(CBPlayerController controller, CBPlayer player)
        {
            this.player = player;
            this.controller = controller;
            // Init snaps straight to the model position with no easing.
            transform.position = MapHelper.ToWorldPosition(player.GetPosition());
        }

        public void OnStateChanged(CBPlayer.PlayerState state)
        {
            // The collider stays off while dead, so no further vehicle collision can reach Kill.
            collider.enabled = !(state == CBPlayer.PlayerState.dead);
            if (state == CBPlayer.PlayerState.dead) {
                animator.SetBool("Dead", true);
                needMove = false;

                Vector3 pos = transform.position;
                pos.z += 2f;
                transform.position = pos;
            } else {
                animator.SetBool("Dead", false);
                // Any state other than dead resumes easing toward the last target.
                needMove = true;
            }


        }

        public void OnPositionChanged(MapPosition position)
        {
            targetPosition = MapHelper.ToWorldPosition(position);
            needMove = true;

            // Each direction sets one animator axis to ±1 and the other to 0. For example, left
            // gives SpeedX -1 and SpeedY 0.
            CBDirection direction = player.GetDirection();
            switch (direction) {
                case CBDirection.top:
                    animator.SetInteger("SpeedX", 0);
                    animator.SetInteger("SpeedY", 1);
                    break;
                case CBDirection.bottom:
                    animator.SetInteger("SpeedX", 0);
                    animator.SetInteger("SpeedY", -1);
                    break;
                case CBDirection.left:
                    animator.SetInteger("SpeedX", -1);
                    animator.SetInteger("SpeedY", 0);
                    break;
                case CBDirection.right:
                    animator.SetInteger("SpeedX", 1);
                    animator.SetInteger("SpeedY", 0);
                    break;
            }
        }

        public void OnDirectionChanged(CBDirection direction)
        {
        }

        void OnCollisionEnter2D(Collision2D collision)
        {
            if (collision.gameObject.tag == "Vehicle") {

                Vector2 vehiclePosition = (Vector2)collision.transform.position;
                Vector2 playerPosition = (Vector2)gameObject.transform.position;

                Vector2 direction = (vehiclePosition - playerPosition).normalized;

                // The dominant axis of the player-to-vehicle vector picks the side. A vehicle at
                // (3,1) with the player at (0,0) normalizes to about (0.95,0.32), so the result is
                // right.
                if (Mathf.Abs(direction.x) > Mathf.Abs(direction.y)){
                    if (direction.x > 0f) {
                        deadDirection = CBDirection.right;
                    } else {
                        deadDirection = CBDirection.left;
                    }
                } else {
                    if (direction.y > 0f) {
                        deadDirection = CBDirection.top;
                    } else {
                        deadDirection = CBDirection.bottom;
                    }
                }

                controller.Kill();
            }
        }

    }

}
