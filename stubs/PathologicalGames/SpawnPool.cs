// Stand-in for the rest of the PathologicalGames pooling asset (SpawnPool, SpawnPoolsDict): only the members this game calls.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace PathologicalGames
{
    public class SpawnPoolsDict
    {
        readonly Dictionary<string, SpawnPool> pools = new Dictionary<string, SpawnPool>();

        public SpawnPool this[string key]
        {
            get { return pools[key]; }
        }

        internal void Add(SpawnPool pool)
        {
            pools[pool.poolName] = pool;
        }

        internal void Remove(SpawnPool pool)
        {
            SpawnPool kept;
            if (pools.TryGetValue(pool.poolName, out kept) && kept == pool)
                pools.Remove(pool.poolName);
        }
    }

    [Serializable]
    public class PrefabPool
    {
        /// <summary>
        /// Only the prefab is kept, without the real PrefabPool's preloading, instance limits and
        /// culling options. Spawn therefore instantiates a new object whenever no despawned
        /// instance of that prefab is waiting.
        /// </summary>
        public Transform prefab;

        public PrefabPool()
        {
        }

        public PrefabPool(Transform prefab)
        {
            this.prefab = prefab;
        }
    }

    public class SpawnPool : MonoBehaviour
    {
        public string poolName = "";
        public List<PrefabPool> _perPrefabPoolOptions = new List<PrefabPool>();
        public readonly Dictionary<string, Transform> prefabs = new Dictionary<string, Transform>();

        readonly Dictionary<Transform, Transform> prefabOf = new Dictionary<Transform, Transform>();
        readonly List<Transform> spawned = new List<Transform>();
        readonly List<Transform> despawned = new List<Transform>();

        void Awake()
        {
            foreach (var prefabPool in _perPrefabPoolOptions)
                prefabs.Add(prefabPool.prefab.name, prefabPool.prefab);
            PoolManager.Pools.Add(this);
        }

        void OnDestroy()
        {
            PoolManager.Pools.Remove(this);
            foreach (var instance in spawned.Concat(despawned))
                if (instance)
                    InstanceHandler.DestroyInstance(instance.gameObject);
            spawned.Clear();
            despawned.Clear();
        }

        public Transform Spawn(Transform prefab)
        {
            return Spawn(prefab, Vector3.zero, Quaternion.identity);
        }

        public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot)
        {
            var instance = despawned.FirstOrDefault(t => prefabOf[t] == prefab);
            if (instance)
            {
                despawned.Remove(instance);
                instance.position = pos;
                instance.rotation = rot;
            }
            else
            {
                instance = InstanceHandler.InstantiatePrefab(prefab.gameObject, pos, rot).transform;
                prefabOf[instance] = prefab;
            }
            instance.SetParent(transform, true);
            spawned.Add(instance);
            instance.gameObject.SetActive(true);
            return instance;
        }

        public void Despawn(Transform instance)
        {
            if (!spawned.Remove(instance))
            {
                Debug.LogWarning(string.Format("SpawnPool {0}: {1} not found in SpawnPool", poolName, instance.name));
                return;
            }
            despawned.Add(instance);
            instance.SetParent(transform, true);
            instance.gameObject.SetActive(false);
        }

        public bool IsSpawned(Transform instance)
        {
            return spawned.Contains(instance);
        }

        public void DespawnAll()
        {
            foreach (var instance in spawned.ToArray())
                Despawn(instance);
        }
    }
}
