/*
 * Passes objects on the watched layer that hit this collider to the DamageListener found on the
 * damageable object. Start stops with an exception if that object or its listener is missing, so
 * collision handling can rely on the listener. Objects with a Damageable component are reported
 * only when CanDamage allows, after Damage has run; objects without one are reported at once.
 */
using UnityEngine;

namespace SylaVio
{
    public class Killer : MonoBehaviour 
    {

        public GameObject damageable;

        public LayerMask interactLayer;

        private DamageListener listener;

        void Start ()
        {
            if(this.damageable == null){
                throw new UnityException("Damageable is null");
            }

            this.listener = this.damageable.GetComponent(typeof(DamageListener)) as DamageListener;
            if(listener == null){
                throw new UnityException("DamageListener is invalid");
            }
        }

        void OnCollisionEnter2D(Collision2D coll){
            OnCollide(coll.gameObject);
        }

        void OnTriggerEnter2D(Collider2D other)
        {
           OnCollide(other.gameObject);
        }

        private void OnCollide(GameObject _gameObject) {

            // Same exact match against the mask value as in Jumper.
            if ((1 << _gameObject.layer) != this.interactLayer.value)
            {
                return;
            }

            var damageable = _gameObject.GetComponent(typeof(Damageable)) as Damageable;
            if(damageable == null){
                this.listener.OnDamage(_gameObject);
            }
            else if(damageable.CanDamage()){
                damageable.Damage();
                this.listener.OnDamage(_gameObject);
            }

        }
    }

}
