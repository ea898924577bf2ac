/*
 * Despawns an object's transform under a spawner name.
 */
using UnityEngine;

namespace SylaVio
{
    public interface SpawnerDelegate
    {
        void DespawnObject(string name, Transform objectTransfrom);
    }
}
