/*
 * Moves the border object to follow the row of a tracked map object, repositioning only when that
 * row changes.
 */
using UnityEngine;

namespace SylaVio.CameTheBox
{
	public class CBBorderView : MonoBehaviour
	{
		private CBMapObject mapObject;

		private int previousRow;

		public void SetMapObject(CBMapObject mapObject)
		{
			this.mapObject = mapObject;
		}

		void Update ()
		{
			if (mapObject == null) {
				return;
			}

			MapPosition position = mapObject.GetPosition ();

			// previousRow starts at 0, so a player on row 0 never triggers the first placement.
			if (position.y == this.previousRow) {
				return;
			}

			this.previousRow = position.y;

			// Every axis scales with the row: row 3 gives (3·mapOffsetX, 3·mapOffsetY, 3).
			Vector3 worldPosition = new Vector3 (position.y*CBConstants.mapOffsetX, position.y*CBConstants.mapOffsetY, position.y);

			this.transform.position = worldPosition;
		}
	}
}
