/*
 * Makes objects on the watched layer jump when they hit or enter this collider, if they have a
 * Jumpable component.
 */
using UnityEngine;

namespace SylaVio
{
    public class Jumper : MonoBehaviour
    {

        public LayerMask interactLayer;
        
        void OnCollisionEnter2D(Collision2D coll){
            OnCollide(coll.gameObject);
        }

        void OnTriggerEnter2D(Collider2D other){
            OnCollide(other.gameObject);
        }
        
        private void OnCollide(GameObject _gameObject) {
            
            // The object's layer bit must equal the whole mask value, so only a mask holding
            // exactly that one layer matches.
            if ((1 << _gameObject.layer) != this.interactLayer.value)
            {
                return;
            }
            
            var jumpable = _gameObject.GetComponent(typeof(Jumpable)) as Jumpable;
            if(jumpable != null){
                jumpable.Jump();
            }            
        }
    }

}
