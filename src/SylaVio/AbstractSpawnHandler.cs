/*
 * Base SpawnerHandler: SpawnObject does nothing unless overridden, DespawnObject returns objects
 * to a pool, and subclasses supply the timing and spawn-point checks.
 */
using UnityEngine;
using PathologicalGames;

namespace SylaVio
{
    public abstract class AbstractSpawnHandler : SpawnerHandler
    {
        #region Spawner implementation

        public virtual void SpawnObject(Spawner spawner, Transform spawnPointTransform)
        {	
        }

        public virtual void DespawnObject(Spawner spawner, Transform objectTransfrom)
        {	
            // The pool is looked up by the spawner's name, so a pool with that name must be
            // registered.
            PoolManager.Pools[spawner.GetName()].Despawn(objectTransfrom);
        }

        public abstract float GetSpawnDuration(Spawner spawner);

        public abstract bool CanSpawn(Spawner spawner);

        public abstract bool CanUseSpawnPoint(Spawner spawner, Transform pointTransform);

        #endregion
    }
}
