/*
 * Routes each spawner operation to the handler registered under the spawner's name. It also offers
 * name-based spawn and despawn calls that look up the spawner first. Two dictionaries keyed by
 * name hold the handlers and the spawners. Because it is itself a SpawnerHandler, it can stand
 * between spawners and their real handlers.
 */
using System.Collections.Generic;
using UnityEngine;

using PathologicalGames;

namespace SylaVio
{
    public class SpawnManagerImpl : GameEntity, SpawnManager, SpawnerHandler
    {
        private Dictionary<string, SpawnerHandler> handlers = new Dictionary<string, SpawnerHandler>();    
        private Dictionary<string, Spawner> spawners = new Dictionary<string, Spawner>();

        #region Spawner manager implementation

        public void SpawnObject(Spawner spawner, Transform spawnPointTransform)
        {
            SpawnerHandler handler = this.GetHandler(spawner);
            // The spawner is passed through so the handler sees which one is calling.
            handler.SpawnObject(spawner, spawnPointTransform);
        }

        public void DespawnObject(Spawner spawner, Transform objectTransfrom)
        {
            SpawnerHandler handler = this.GetHandler(spawner);
            handler.DespawnObject(spawner, objectTransfrom);
        }

        public float GetSpawnDuration(Spawner spawner)
        {
            SpawnerHandler handler = this.GetHandler(spawner);
            return handler.GetSpawnDuration(spawner);
        }

        public bool CanSpawn(Spawner spawner)
        {
            SpawnerHandler handler = this.GetHandler(spawner);
            return handler.CanSpawn(spawner);
        }

        public bool CanUseSpawnPoint(Spawner spawner, Transform pointTransform)
        {
            SpawnerHandler handler = this.GetHandler(spawner);
            return handler.CanUseSpawnPoint(spawner, pointTransform);
        }

        private SpawnerHandler GetHandler(Spawner spawner)
        {
            // Dictionary indexing throws KeyNotFoundException when no handler was registered under
            // the name.
            return this.handlers[spawner.GetName()];
        }

        private Spawner GetSpawner(string name)
        {
            return this.spawners[name];
        }

        public void AddSpawner(Spawner spawner, SpawnerHandler handler)
        {
            string name = spawner.GetName();
            // The first registration for a name wins; a later spawner or handler with the same
            // name is ignored.
            if(!this.handlers.ContainsKey(name)) {
                this.handlers.Add(name, handler);      
            }

            if(!this.spawners.ContainsKey(name)) {
                this.spawners.Add(name, spawner);      
            }
        }

        public void RemoveSpawner(Spawner spawner)
        {
            string name = spawner.GetName();
            // Only the spawner entry is removed. Its handler stays, so calls that pass the Spawner
            // object still route, while name-based calls now throw.
            this.spawners.Remove(name);
        }

        public void EnableSpawner(Spawner spawner)
        {
            // Enabling only sets the spawner's own flag; the manager keeps no state for it.
            spawner.SetEnable(true);
        }

        public void DisableSpawner(Spawner spawner)
        {
            spawner.SetEnable(false);
        }

        public void EnableAllSpawners()
        {
            // Reaches only spawners that were added and not removed.
            foreach (KeyValuePair<string, Spawner> item in this.spawners) {
                item.Value.SetEnable(true);    
            }
        }

        public void DisableAllSpawners()
        {
            foreach (KeyValuePair<string, Spawner> item in this.spawners) {
                item.Value.SetEnable(false);    
            }
        }

        public bool IsEnabledSpawner(Spawner spawner)
        {
            return spawner.IsEnable();
        }

        #endregion
        #region Spawner manager Name API implementation

        /// <summary>
        /// The name must match what the spawner's GetName returned when it was added; for
        /// SpawnerImpl and TriggerSpawner that is prefabName.
        /// </summary>
        public void SpawnObject(string name, Transform spawnPointTransform)
        {
            Spawner spawner = this.GetSpawner(name);
            this.SpawnObject(spawner, spawnPointTransform);
        }

        public void DespawnObject(string name, Transform objectTransfrom)
        {
            Spawner spawner = this.GetSpawner(name);
            this.DespawnObject(spawner, objectTransfrom);
        }

        #endregion
    }
}
