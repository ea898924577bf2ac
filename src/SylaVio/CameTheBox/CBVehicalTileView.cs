/*
 * Runs one lane of moving objects on a tile. Init chooses a pool, spawns a first vehicle and takes
 * that vehicle's speed and interval ranges for the whole lane. It then spawns another vehicle on
 * every timer tick. Each vehicle reports back through OnMovableEnd when it reaches the far edge
 * and is despawned. ClearTile, Deinit and OnMovableStop tear the lane down or freeze it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PathologicalGames;
using System.Linq;
using UniRx;

namespace SylaVio.CameTheBox
{
    public class CBVehicalTileView : CBTileView, VehicleListener
    {
        Transform prefab;

        List<CBVehicleView> vehicles;

        float speed;

        /// <summary>
        /// Sidewalk tiles switch this to "sidewalkPool" in Init. The same name is later used to
        /// despawn, so spawn and despawn pools match.
        /// </summary>
        string poolName = "roadPool";
        int intervalMilliseconds;
        IDisposable generator;
        public void Awake()
        {
            vehicles = new List<CBVehicleView>();
        }
        public override void Init()
        {
            base.Init();
            if (tile.GetTileType() == CBTile.TileType.sidewalk) {
                poolName = "sidewalkPool";
            }

            prefab = SelectPrefab(poolName);

            // The first vehicle is created before speed is chosen, so it gets SetSpeed again
            // afterwards. The int Random.Range excludes its upper bound, so bounds of 1000 and
            // 1200 give 1000 to 1199 ms.
            var view = CreateVehicle();
            speed = UnityEngine.Random.Range(view.speedFrom, view.speedTo);
            intervalMilliseconds = UnityEngine.Random.Range(view.intervalMillisecondsFrom, view.intervalMillisecondsTo);
            view.SetSpeed(speed);

            // TakeUntilDisable ends the ticking when this component is disabled. Sidewalk lanes
            // pick a new prefab on each tick, while roads keep the first one.
            generator = Observable.Interval(TimeSpan.FromMilliseconds(intervalMilliseconds))
                .TakeUntilDisable(this)
                .Subscribe(_ => {
                if (tile.GetTileType() == CBTile.TileType.sidewalk) {
                    prefab = SelectPrefab(poolName);
                }
                CreateVehicle();
            });
        }

        public override void Deinit()
        {
            if (vehicles.Count > 0) {
                foreach (CBVehicleView view in vehicles) {
                    RemoveObject(poolName, view.transform);
                }
                vehicles.Clear();
            }
        }

        private CBVehicleView CreateVehicle()
        {
            var item = CreateObject(poolName, prefab);

            CBVehicleView view = item.GetComponent<CBVehicleView>();
            vehicles.Add(view);

            view.SetSpeed(speed);
            view.SetTile(tile);
            view.Init();

            MapPosition position_start = new MapPosition(CBConstants.leftVehicleMoveStart, tile.GetIndex());
            MapPosition position_end = new MapPosition(CBConstants.rightVehicleMoveStart, tile.GetIndex());

            // A null tile direction means left, the same default CBVehicleView.Init uses, so path
            // and animation agree. Left runs from rightVehicleMoveStart to leftVehicleMoveStart on
            // row tile.GetIndex(), and other directions run the opposite way.
            CBDirection direction = CBDirection.left;
            if(tile.GetDirection() != null) {
                direction = (CBDirection)tile.GetDirection();
            }
            if(direction == CBDirection.left) {
                view.Move(position_end, position_start, this);
            } else {
                view.Move(position_start, position_end, this);
            } 



            return view;

        }

        public void ClearTile()
        {
            // Stops spawning and returns every live vehicle to the pool.
            generator.Dispose();
            foreach(CBVehicleView view in vehicles) {
                RemoveObject(poolName, view.transform);
            }
            vehicles.Clear();
        }

        public void OnMovableStop()
        {
            // Stops spawning and freezes vehicles in place; they stay listed and spawned.
            generator.Dispose();
            foreach(CBVehicleView view in vehicles) {
                view.StopMove();
            }
        }

        public void OnMovableEnd(CBVehicleView view)
        {
            // Only a vehicle still listed is despawned, so a repeated end report cannot return it
            // to the pool twice.
            if (vehicles.Contains(view) == true) {
                RemoveObject(poolName, view.transform);
                vehicles.Remove(view);
            }
        }
    }

}
