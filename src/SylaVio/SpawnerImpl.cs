/*
 * Spawns on a timer: each frame adds the elapsed time, and when it reaches the interval the
 * handler supplied, it attempts a spawn and asks for a fresh interval. A spawn point is picked at
 * random using the weights in pointsFrequencies, then the points are stepped through in order
 * until the handler accepts one. Ticking stops while paused or while spawning is disabled by
 * SetEnable or the spawn pause notifications.
 */
using UnityEngine;
using System.Collections.Generic;

namespace SylaVio
{
    public class SpawnerImpl : MonoBehaviour, Pausable, Spawner
    {
        public GameObject listener;
        public Transform[] spawnPoints;
        public string prefabName;

        public List<float> frequencies;
        public List<float> pointsFrequencies;

        SpawnerHandler handler;

        private bool pause = false;

        private float spawnTime;
        private float currentTime;
        private bool spawnEnabled = true;

        #region MonoBehaviour implementation

        void Awake() {
            // Failing in Awake reports a misconfigured listener before Start asks for the first
            // interval.
            this.handler = this.listener.GetComponent(typeof(SpawnerHandler)) as SpawnerHandler;
            if(this.handler == null) {
                throw new UnityException("Spawner listener not found");    
            }
        }

        private void Start()
        {
            this.spawnTime = this.handler.GetSpawnDuration(this);

            NotificationCenter.DefaultCenter().AddObserver(this, Game.GAME_SPAWN_PAUSE_EVENT);
            NotificationCenter.DefaultCenter().AddObserver(this, Game.GAME_SPAWN_UNPAUSE_EVENT);
        }

        #endregion

        private void Update() {
            if(this.pause) {
                return;
            }

            if (!this.spawnEnabled) {
                return;
            }

            this.currentTime += Time.deltaTime;

            if(this.currentTime >= this.spawnTime) {
                this.Spawn();
                this.spawnTime = this.handler.GetSpawnDuration(this);
                // Resetting to zero drops any overshoot: with a 1.0 s interval reached at 1.03 s,
                // the next count starts at 0. The timer restarts even when CanSpawn refused.
                this.currentTime = 0f;
            }
        }

        #region Spawner implementation

        private void Spawn()
        {
            if(!this.handler.CanSpawn(this)) {
                return;
            }
            // The drawn index is used directly on spawnPoints, so pointsFrequencies must line up
            // with it by position.
            int index = RandomFromDistribution.RandomChoiceFollowingDistribution(this.pointsFrequencies);
            Transform spawnPointTransform = this.spawnPoints[index];
            // The search wraps around: with three points, a refused index 2 moves on to 0.
            while(!this.handler.CanUseSpawnPoint(this, spawnPointTransform)) {
                // Try recovery if spawner busy    
                index = (index + 1) % this.spawnPoints.Length;
                spawnPointTransform = this.spawnPoints[index];
            }

            this.handler.SpawnObject(this, spawnPointTransform);
        }

        public string GetName()
        {
            // The prefab name doubles as the key SpawnManagerImpl files this spawner under.
            return this.prefabName;
        }

        public List<float> GetFrequencies()
        {
            return this.frequencies;
        }

        public void SetEnable(bool value)
        {
            this.spawnEnabled = value;
        }

        public bool IsEnable()
        {
            return this.spawnEnabled;
        }

        #endregion

        #region Pausable implementation

        public void SetPause()
        {
            this.pause = true;
        }

        public void SetUnpause()
        {
            this.pause = false;
        }

        #endregion

        private void OnSpawnPauseEvent ()
        {
            this.spawnEnabled = false;
        }

        private void OnSpawnUnPauseEvent ()
        {
            this.spawnEnabled = true;
        }
    }
}
