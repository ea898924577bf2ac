/*
 * One row of the map: a tile type, an optional traffic direction, the objects standing on it and
 * the row index assigned when the tile is added to the map. Cell checks compare only each object's
 * column.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SylaVio.CameTheBox
{
    public class CBTile : PoolItem
    {

        public enum TileType {
            grass,
            roadMiddle,
            roadTop,
            sidewalk,
        }

        TileType tileType;
        List<CBMapObject> mapObjects;
        int index;
        /// <summary>
        /// Null when the tile is built with the type-only constructor.
        /// </summary>
        CBDirection? direction;

        public CBTile(TileType tileType) {
            this.tileType = tileType;
            this.mapObjects = new List<CBMapObject>();
            // Stays 0 until CBMapController.AddTile sets the real row index.
            this.index = 0;
            this.direction = null;
        }

        public CBTile(TileType tileType, CBDirection direction)
        {
            this.tileType = tileType;
            this.mapObjects = new List<CBMapObject>();
            this.index = 0;
            this.direction = direction;
        }


        public Boolean IsVehicleTile() {
            // Every type except grass counts, so roadMiddle, roadTop and sidewalk rows are all
            // cleared by ClearVehicleTile.
            return tileType != TileType.grass;
        }

        public int GetIndex ()
        {
            return this.index;
        }

        public void SetIndex(int value) {
            this.index = value;
        }

        public CBDirection? GetDirection()
        {
            return this.direction;
        }

        public TileType GetTileType() {
            return this.tileType;
        }

        public void AddMapObject(CBMapObject item) {
            mapObjects.Add(item);
        }

        public List<CBMapObject> GetMapObjectList() {
            // The live list is returned, so any change made through it changes the tile.
            return mapObjects;
        }

        public void RemoveAllMapObjects() {
            mapObjects.Clear();
        }

        public Boolean IsCellEmpty(int x) {
            foreach (CBMapObject mapObject in mapObjects)
            {
                MapPosition position = mapObject.GetPosition();
                if (position.x == x)
                {
                    return false;
                }
            }
            return true;
        }


        public string GetPoolName()
        {
            return tileType.ToString();
        }
    }
}
