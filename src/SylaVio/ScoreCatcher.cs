/*
 * Trigger volume that forwards every object entering it to the CollectListener components found on
 * the configured objects.
 */
using UnityEngine;

namespace SylaVio
{
	[RequireComponent(typeof(BoxCollider2D))]
	public class ScoreCatcher : MonoBehaviour {

		public GameObject[] listenerObject;

		CollectListener[] listeners;

		private void Start () {

			// A null array throws, while an empty one leaves listeners null, so the trigger
			// handler does nothing.
			if(this.listenerObject == null) {
				throw new UnityException("Listener object is null");       
			}

			if(this.listenerObject.Length == 0) {
				return;
			}

			this.listeners = new CollectListener[this.listenerObject.Length];
			for(int i = 0; i < this.listenerObject.Length; i++) {
				// Objects without a CollectListener leave null entries in the array; trigger entries
				// skip them.
				this.listeners[i] = this.listenerObject[i].GetComponent(typeof(CollectListener)) as CollectListener;	
			}
		}
		
		#region TriggerEvent
		
		private void OnTriggerEnter2D (Collider2D other) {
			if(this.listeners == null) {
				return;
			}

            foreach (CollectListener cListener in this.listeners) {
				if(cListener == null) { continue; }
			    // Each listener receives the entering object itself, not its collider.
			    cListener.OnObjectWasCollected(other.gameObject);
            }
		}
		
		#endregion
	}
}
