/*
 * Turns a mouse press and release into one swipe event. A release closer than minDistance screen
 * pixels to the press is ignored; otherwise the longer axis picks the direction.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

namespace SylaVio.CameTheBox
{
	public class Swipe : MonoBehaviour
	{
		public enum Direction {
			Up,
			Down,
			Left,
			Right
		}

		[Serializable]
		public class SwipeEvent : UnityEvent<Direction> {}

		public float minDistance = 50f;

		public SwipeEvent onSwipe = new SwipeEvent ();

		private Vector3 startPosition;

		void Update ()
		{
			if (Input.GetMouseButtonDown (0)) {
				this.startPosition = Input.mousePosition;
			}

			if (!Input.GetMouseButtonUp (0)) {
				return;
			}

			Vector3 delta = Input.mousePosition - this.startPosition;
			if (delta.magnitude < this.minDistance) {
				return;
			}

			// Ties go to the vertical axis, so a delta of (60, -80) gives Down and a delta of (80,
			// 80) gives Up.
			if (Mathf.Abs (delta.x) > Mathf.Abs (delta.y)) {
				this.onSwipe.Invoke (delta.x > 0f ? Direction.Right : Direction.Left);
			} else {
				this.onSwipe.Invoke (delta.y > 0f ? Direction.Up : Direction.Down);
			}
		}
	}
}
