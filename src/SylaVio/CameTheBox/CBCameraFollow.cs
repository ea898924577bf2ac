/*
 * Keeps the camera at the offset from target that it had at Start, and freezes it once the player
 * is no longer alive. SetGame must run before the first LateUpdate.
 */
using UnityEngine;

namespace SylaVio.CameTheBox
{
	public class CBCameraFollow : MonoBehaviour
	{
		public Transform target;

		private CBGame game;

		private Vector3 offset;

		public void SetGame (CBGame game)
		{
			this.game = game;
		}

		void Start ()
		{
			this.offset = this.transform.position - this.target.position;
		}

		void LateUpdate ()
		{
			if (this.game.GetPlayer ().GetState () == CBPlayer.PlayerState.alive) {
				this.transform.position = this.target.position + this.offset;
			}
		}
	}
}
