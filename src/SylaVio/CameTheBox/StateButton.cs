/*
 * Fires onTouchDown on mouse release when the pointer ends less than maxDistance screen pixels
 * from the press point, so a drag does not count as a tap.
 */
using UnityEngine;
using UnityEngine.Events;

namespace SylaVio.CameTheBox
{
	public class StateButton : MonoBehaviour
	{
		public float maxDistance = 50f;

		public UnityEvent onTouchDown = new UnityEvent ();

		private Vector3 startPosition;

		void Update ()
		{
			if (Input.GetMouseButtonDown (0)) {
				this.startPosition = Input.mousePosition;
			}

			if (Input.GetMouseButtonUp (0) && (Input.mousePosition - this.startPosition).magnitude < this.maxDistance) {
				this.onTouchDown.Invoke ();
			}
		}
	}
}
