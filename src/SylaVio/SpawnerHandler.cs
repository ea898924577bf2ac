/*
 * Decides for a spawner whether it can spawn, which spawn points it may use and how long spawning
 * takes. It also spawns and despawns that spawner's objects.
 */
using UnityEngine;

namespace SylaVio
{
    public interface SpawnerHandler
    {
        void SpawnObject(Spawner spawner, Transform spawnPointTransform);
        void DespawnObject(Spawner spawner, Transform objectTransfrom);
        float GetSpawnDuration(Spawner spawner);
        bool CanSpawn(Spawner spawner);
        bool CanUseSpawnPoint(Spawner spawner, Transform pointTransform);
    }
}
