/*
 * Keeps the level's live rows in a queue, oldest at the front, and reports each change to a
 * TileMapListener. Tiles leave only from the front, through RemoveTile. tileCount counts every
 * tile ever added, and CBMapController uses it to number new tiles. Lookups scan the queue by tile
 * index, which is the row number that MapPosition.y also uses.
 */
using System.Collections.Generic;

namespace SylaVio.CameTheBox
{
    public class CBMap
    {
        Queue<CBTile> tiles;
        private TileMapListener listener;

        int tileCount;
        int maxTileCount;

        public CBMap(TileMapListener listener,int maxTileCount)
        {
            this.listener = listener;
            this.maxTileCount = maxTileCount;
            tiles = new Queue<CBTile>();
        }

        public void AddTile(CBTile tile)
        {
            tileCount++;
            this.tiles.Enqueue(tile);
            if (listener != null)
            {
                listener.OnTileWasAdded(tile);
            }
        }

        public CBTile RemoveTile()
        {
            // Queue.Dequeue throws InvalidOperationException when the queue is empty, so the map
            // must hold a tile before this is called.
            CBTile tile = this.tiles.Dequeue();
            if (listener != null)
            {
                listener.OnTileWasRemoved(tile);
            }
            return tile;
        }

        public CBTile GetTileAtIndex(int index)
        {

            foreach (CBTile tile in this.tiles)
            {
                if (index == tile.GetIndex())
                {
                    return tile;
                }
            }
            return null;
        }

        /// <summary>
        /// A row that is not in the map counts as blocked, so the player cannot move onto rows that
        /// were removed or not yet generated.
        /// </summary>
        public bool IsCellEmpty(MapPosition position)
        {
            foreach (CBTile tile in this.tiles)
            {
                if (position.y != tile.GetIndex())
                {
                    continue;
                }
                return tile.IsCellEmpty(position.x);
            }
            return false;
        }

        public void AddMapObject(CBMapObject mapObject, CBTile tile)
        {
            tile.AddMapObject(mapObject);
            if (listener != null) {
                listener.OnMapObjectWasAdded(mapObject, tile);
            }
        }

        public void ClearMapObjects(CBTile tile)
        {
            tile.RemoveAllMapObjects();
            if (listener != null)
            {
                listener.OnClearMapObjects(tile);
            }
        }

        public void AddMovableObject(CBMovableMapObject movableObject, CBTile tile)
        {

        }


        public void OnMovableObjectWasRemoved(CBMovableMapObject movable, CBTile tile)
        {

        }

        public int GetTileTotalCount() {
            return tileCount;
        }

        public int GetTileCount()
        {
            return tiles.Count;
        }

        public int GetMaxTileCount() {
            return maxTileCount;
        }

        /// <summary>
        /// With the maximum of 20 from CBConstants, this is true once 20 or more tiles are present.
        /// </summary>
        public bool IsNeedRemoveTile() {
            return GetTileCount() >= GetMaxTileCount();
        }

    }
}
