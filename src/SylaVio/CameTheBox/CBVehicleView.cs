/*
 * Moves one pooled vehicle in a straight line between two map positions at a fixed speed. It
 * notifies its listener when close to the end. Init must follow SetTile, because both Init and
 * Move read the tile. A player entering its trigger may play a sound.
 */
using System;
using UnityEngine;

namespace SylaVio.CameTheBox
{
    public class CBVehicleView : CBBaseView
    {
        public Animator animator;
        public Rigidbody2D rigidbody2d;
        public AudioSource randomSoundSource;

        /// <summary>
        /// The speed and interval ranges are read by the lane's first vehicle to configure the
        /// whole lane.
        /// </summary>
        public float speedFrom = 1f;
        public float speedTo = 1f;

        public int intervalMillisecondsFrom = 1000;
        public int intervalMillisecondsTo = 1000;
	float speed;

        protected CBTile tile;

        VehicleListener listener;

        Vector3 targetPosition;

        bool moveEnabled;

        CBDirection direction;

        public void SetTile(CBTile tile)
        {
            this.tile = tile;
        }

        public override void Init()
        {
            // A null tile direction defaults to left, and only left shows SpeedX -1.
            direction = tile.GetDirection() ?? CBDirection.left;

            if (direction == CBDirection.left) {
                animator.SetInteger("SpeedX", -1);
            } else {
                animator.SetInteger("SpeedX", 1);
            }

            rigidbody2d.isKinematic = false;

        }

        public void Move(MapPosition fromPosition, MapPosition toPosition, VehicleListener listener)
        {
            this.listener = listener;

            if (tile.GetTileType() == CBTile.TileType.sidewalk) {
                // The int Range(3, 5) yields 3 or 4, so sidewalk objects start that many cells
                // further along x.
                fromPosition.x = fromPosition.x + UnityEngine.Random.Range(3, 5);
            }

            transform.position = MapHelper.ToWorldPosition(fromPosition);
            targetPosition = MapHelper.ToWorldPosition(toPosition);
            moveEnabled = true;
        }

        public void StopMove()
        {
            moveEnabled = false;
        }

        void Update()
        {
            if (moveEnabled == false) {
                return;
            }


            // Speed is in world units per second. For example, speed 2 with deltaTime 0.02 moves
            // 0.04 per frame.
            transform.position = Vector3.MoveTowards(transform.position, targetPosition, speed * Time.deltaTime);

            // Within 0.5 units movement stops, so the listener is told only once per Move.
            if (Vector3.Distance(transform.position, targetPosition) < 0.5f) {
                moveEnabled = false;
                listener.OnMovableEnd(this);
            }
        }

        void OnTriggerEnter2D(Collider2D other)
        {
            if (other.tag == "Player") {
                if (randomSoundSource != null && randomSoundSource.clip != null) {
                    // Values 0 to 99, of which 0 to 49 play, giving a one-in-two chance.
                    int rndPlay = UnityEngine.Random.Range(0, 100);

                    if (rndPlay < 50) {
                        randomSoundSource.Play();
                    }
                }
            }
        }

        public void SetSpeed(float value)
        {
            speed = value;
        }
    }
}
