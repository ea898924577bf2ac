/*
 * Spawns whenever a collider tagged with one of the forTag values enters its trigger, using the
 * entering object's transform as the spawn point after resetting its rotation. It reports a single
 * frequency of 1 and is always enabled, because SetEnable is ignored.
 */
using UnityEngine;
using System.Collections.Generic;

namespace SylaVio
{
    public class TriggerSpawner : MonoBehaviour, Spawner
    {
        public GameObject listener;
        public string prefabName;
        public List<string> forTag;

        private SpawnerHandler handler;

        private List<float> frequencies;

        private void Awake()
        {
            this.handler = this.listener.GetComponent(typeof(SpawnerHandler)) as SpawnerHandler;
            if(this.handler == null) {
                throw new UnityException("Spawner listener not found");    
            }

            this.frequencies = new List<float>();
            this.frequencies.Add(1f);
        }

        private void OnTriggerEnter2D(Collider2D other)
        {
            if(!this.forTag.Contains(other.gameObject.tag)) {
                return;
            }

            // This changes the rotation of the entering object itself before its transform is
            // passed on as the spawn point.
            other.transform.rotation = Quaternion.identity;

            this.handler.SpawnObject(this, other.transform);
        }

        #region Spawner implementation

        public string GetName()
        {
            return this.prefabName;
        }

        public List<float> GetFrequencies()
        {
            return this.frequencies;
        }

        public void SetEnable(bool value)
        {
        }

        public bool IsEnable()
        {
            return true;
        }

        #endregion
    }
}
