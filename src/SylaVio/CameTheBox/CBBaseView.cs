/*
 * Base MonoBehaviour for views that spawn and despawn instances through named PoolManager pools,
 * with empty Init and Deinit hooks for subclasses.
 */
using UnityEngine;
using PathologicalGames;
using System.Linq;

namespace SylaVio.CameTheBox
{
	public class CBBaseView : MonoBehaviour
	{
		public virtual void Init()
		{

		}

		public virtual void Deinit()
		{

		}


		protected Transform SelectPrefab(string poolName)
		{

			int count = PoolManager.Pools [poolName].prefabs.Count;
			int index = 0;
			// With a single prefab the random draw is skipped; Range's int upper bound is
			// exclusive, so any index from 0 to count−1 can be picked.
			if (count > 1) {
				index = UnityEngine.Random.Range (0, count);
			}

			return PoolManager.Pools [poolName].prefabs.Values.ElementAt (index);

		}

		protected Transform CreateObject(string poolName)
		{
			Transform prefab = SelectPrefab (poolName);
			return PoolManager.Pools[poolName].Spawn (prefab);
		}

		protected Transform CreateObject(string poolName, Transform prefab)
		{
			return PoolManager.Pools[poolName].Spawn (prefab);
		}

		protected void RemoveObject(string poolName, Transform instance)
		{
			// An instance that is not currently spawned in the pool is left alone.
			if (PoolManager.Pools[poolName].IsSpawned(instance)) {
				PoolManager.Pools[poolName].Despawn(instance);
			}
		}
	}
}
