/*
 * Mirrors map changes into pooled scene objects. Each tile gets one view, and each tile can also
 * hold a list of map-object views. Tile and map-object callbacks spawn views from pools named by
 * the model objects themselves. Removal despawns back into those same named PoolManager pools, so
 * the pool name a model reports must stay the same for its whole life on the map.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SylaVio.CameTheBox
{
    public class CBMapView : CBBaseView, TileMapListener
    {
        CBMap map;
        CBMapController controller;

        /// <summary>
        /// Maps each tile to the Transform of its pooled view. Dictionary.Add in OnTileWasAdded
        /// throws if the same tile is added twice without being removed first.
        /// </summary>
        Dictionary<CBTile, Transform> tiles;
        Dictionary<CBTile, List<CBMapObjectView>> mapObjects;

        void Awake()
        {
            tiles = new Dictionary<CBTile, Transform>();
            mapObjects = new Dictionary<CBTile, List<CBMapObjectView>>();
        }

        public void Init(CBMapController controller, CBMap map)
        {
            this.controller = controller;
            this.map = map;
        }

        public void OnTileWasAdded(CBTile tile)
        {
            string poolName = tile.GetPoolName();
            var item = CreateObject(poolName);
            CBTileView view = item.GetComponent(typeof(CBTileView)) as CBTileView;
            view.SetTile(tile);
            view.Init();
            tiles.Add(tile, item);
        }

        public void OnTileWasRemoved(CBTile tile)
        {
            // Removing a tile that was never added is ignored. Map objects are despawned first.
            // Deinit then runs before the tile itself is despawned, so the tile view can release
            // what it spawned, as the vehicle tile view does with its vehicles.
            if (tiles.ContainsKey(tile) == true) {
                if (mapObjects.ContainsKey(tile) == true) {
                    List<CBMapObjectView> views = mapObjects[tile];
                    foreach (CBMapObjectView view in views) {
                        string poolMapObjectName = view.GetPoolName();
                        PathologicalGames.PoolManager.Pools[poolMapObjectName].Despawn(view.transform);
                    }
                    mapObjects.Remove(tile);
                }


                // The Transform stored at add time is the one handed back to the pool, paired with
                // the tile's pool name.
                Transform tileTransform = tiles[tile];

                CBTileView tileView = tileTransform.GetComponent(typeof(CBTileView)) as CBTileView;
                tileView.Deinit();

                string poolName = tile.GetPoolName();
                PathologicalGames.PoolManager.Pools[poolName].Despawn(tileTransform);

                tiles.Remove(tile);




            }
        }

        public void OnClearMapObjects(CBTile tile)
        {
            // Only vehicle tiles react. tiles[tile] must already hold the tile, or the lookup
            // throws.
            if (tile.IsVehicleTile() == true) {
                tiles[tile].GetComponent<CBVehicalTileView>().ClearTile();

            }
        }


        public void OnMapObjectWasAdded(CBMapObject mapObject, CBTile tile)
        {
            string poolMapObjectName = mapObject.GetPoolName();
            var itemMapObject = CreateObject(poolMapObjectName);

            CBMapObjectView viewMapObject = itemMapObject.GetComponent<CBMapObjectView>();

            // The per-tile list is created the first time a map object lands on that tile, and
            // removed whole when the tile goes.
            if (mapObjects.ContainsKey(tile) == false) {
                mapObjects.Add(tile, new List<CBMapObjectView>());
            }

            viewMapObject.Init(mapObject);
            mapObjects[tile].Add(viewMapObject);
        }



    }

}
