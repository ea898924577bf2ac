/*
 * Pooled view placed once at its map object's world position; GetPoolName delegates to that
 * object, so Init must come first.
 */
using UnityEngine;


namespace SylaVio.CameTheBox
{
	public class CBMapObjectView : MonoBehaviour, PoolItem
	{
		private CBMapObject mapObject;

		public void Init(CBMapObject mapObject)
		{
			this.mapObject = mapObject;
			this.transform.position = MapHelper.ToWorldPosition (mapObject.GetPosition ());			
		}

		public string GetPoolName ()
		{
			return mapObject.GetPoolName();
		}

	}
}
