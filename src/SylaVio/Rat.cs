/*
 * Physics-driven creature that is pushed forward each physics step in the direction of its x scale
 * while its ground check finds ground, and that can jump. Its velocity is capped per axis, and it
 * turns toward the normal of the ground it touches, or back upright while airborne. Pausing stores
 * its velocities and makes the body kinematic; unpausing restores them. Damage marks it and, three
 * seconds later, despawns it through the delegate it received in OnSpawn.
 */
using UnityEngine;
using System.Collections;

namespace SylaVio
{
    public class Rat : MonoBehaviour, Jumpable, SoundListenerHolder, Damageable, Pausable, Spawnable
    {
        public Transform groundTransform;
        public Animator animator;
        public Rigidbody2D rigidbody2d;
        public LayerMask groundLayer;

        public float groundRadius = 0.2f;

        public Vector2 moveForce;
        private Vector2 _moveForce;

        public Vector2 jumpForce;
        private Vector2 _jumpForce;

        public Vector2 maxVelocity;

        public float rotationSpeed = 10f;

        private Quaternion rotateTo;

        private bool grounded = false;
        private bool pause = false;

        private Vector2 savedVelocity = Vector2.zero;
        private float savedAngularVelocity;

        private bool damaged = false;

        private SpawnerDelegate delegator;

        private SoundListener listener;

        #region MonoBehaviour implementation

        private void Awake()
        {
            // The target starts as the placed rotation, so nothing turns until the ground state
            // changes.
            rotateTo = transform.rotation;
        }

        private void Start()
        {
            damaged = false;

            grounded = false;

            rigidbody2d.isKinematic = false;
            animator.speed = 1f;

            if(listener != null) {
                listener.SoundListenerPlaySound(GameSoundManager.SoundAssetType.Mouse_Jump);
            }
        }

        private void FixedUpdate()
        {
            if (pause) { return; }

            // Grounded state
            bool _grounded = Physics2D.OverlapCircle(groundTransform.position, groundRadius, groundLayer);

            if (grounded != _grounded)
            {
                animator.SetBool("Grounded", _grounded);
                if (!_grounded)
                {
                    // Leaving the ground aims the body back at the upright rotation.
                    rotateTo = Quaternion.identity;
                }
                grounded = _grounded;
            }

            // Horizontal movement
            if (grounded)
            {
                // The sign of the world x scale picks the direction: a moveForce.x of 2 with scale
                // -1 gives -2. The y component stays 0.
                _moveForce.x = Mathf.Abs(moveForce.x) * transform.lossyScale.x;
                rigidbody2d.AddForce(_moveForce, ForceMode2D.Impulse);
            }

            // Fix velocity
            Vector2 v = rigidbody2d.velocity;
            // Caps each axis and keeps its sign: a v.x of -7 with maxVelocity.x of 5 becomes -5.
            if (Mathf.Abs(v.x) > maxVelocity.x)
            {
                float s = Mathf.Sign(v.x);
                v.x = s * maxVelocity.x;
            }
            if (Mathf.Abs(v.y) > maxVelocity.y)
            {
                float s = Mathf.Sign(v.y);
                v.y = s * maxVelocity.y;
            }
            rigidbody2d.velocity = v;

            animator.SetFloat("SpeedY", v.y);

            if (transform.rotation != rotateTo)
            {
                // Inside FixedUpdate, Time.deltaTime is the fixed step, so with the default speed
                // of 10 and a 0.02 s step the body turns at most 0.2 degrees per step.
                transform.rotation = Quaternion.RotateTowards(transform.rotation, rotateTo, rotationSpeed * Time.deltaTime);
            }
        }

        private void OnCollisionStay2D(Collision2D coll)
        {
            // The mask comparison matches only when groundLayer holds exactly this object's layer.
            // The first contact's normal sets the target rotation.
            if (grounded && (1 << coll.gameObject.layer) == groundLayer)
            {
                ContactPoint2D contact = coll.contacts[0];
                Quaternion targetRotation =  Quaternion.FromToRotation(Vector3.up, contact.normal);
                rotateTo = targetRotation;
            }
        }

        #endregion

        #region Jumpable implementation

        public void Jump()
        {
            if (grounded)
            {
                if(listener != null) {
                    listener.SoundListenerPlaySound(GameSoundManager.SoundAssetType.Mouse_Jump);
                }

                // Jumps only when grounded: horizontally in the facing direction and vertically by
                // jumpForce.y.
                _jumpForce.x = Mathf.Abs(jumpForce.x) * transform.lossyScale.x;
                _jumpForce.y = jumpForce.y;
                rigidbody2d.AddForce(_jumpForce, ForceMode2D.Impulse);
            }
        }

        #endregion

        #region Pausable implementation

        public void SetPause()
        {
            // This guard stops a repeated pause from overwriting the saved velocities.
            if (pause) { return; }

            pause = true;

            savedVelocity = rigidbody2d.velocity;
            savedAngularVelocity = rigidbody2d.angularVelocity;

            // Kinematic mode stops forces and gravity from acting while paused.
            rigidbody2d.isKinematic = true;

            if(animator != null) {
                animator.speed = 0f;
            }
        }

        public void SetUnpause()
        {
            if (!pause) { return; }
            pause = false;

            rigidbody2d.isKinematic = false;

            rigidbody2d.velocity = savedVelocity;
            rigidbody2d.angularVelocity = savedAngularVelocity;

            if(animator != null) {
                animator.speed = 1f;    
            }
        }

        #endregion

        #region User interactions

        public void Damage()
        {
            this.damaged = true;

            // The coroutine is started by name and needs the delegate set by OnSpawn.
            StartCoroutine("Remover");

        }

        public bool CanDamage()
        {
            return !damaged;    
        }

        public bool isDamaged() 
        {
            return this.damaged;
        }

        private IEnumerator Remover()
        {
            yield return new WaitForSeconds(3f);

            // Returns the rat to the pool named RatPool through the spawn delegate.
            this.delegator.DespawnObject("RatPool", this.transform);
        }

        #endregion

        #region Spawnable implementation

        public void OnSpawn(SpawnerDelegate delegator)
        {
            this.delegator = delegator;
            // Clearing damaged lets a reused pooled rat be damaged again.
            this.damaged = false;
        }

        #endregion

        #region SoundListenerHolder implementation

        public void SetSoundListener(SoundListener listener)
        {
            this.listener = listener;
        }

        #endregion
    }
}
