/*
 * Adapts CBMap for the generator: it numbers each new tile from the map's running total, creates
 * tiles on request and places generated map objects on their tile's row.
 */
namespace SylaVio.CameTheBox
{
    public class CBMapController :CBMapGeneratorDelegate
    {
        CBMap map;

        public CBMapController(CBMap map) {
            this.map = map;
        }

        public void AddTile(CBTile tile) {
            // Indices follow the running total, not the current queue size, so they keep rising
            // after old tiles are removed; the thirteenth tile added gets index 12.
            tile.SetIndex(map.GetTileTotalCount());
            map.AddTile(tile);
        }

        public void RemoveTile()
        {
            map.RemoveTile();
        }

        /// <summary>
        /// Does nothing when no tile holds this index, because GetTileAtIndex returns null.
        /// </summary>
        public void ClearVehicleTile(int index) {
            CBTile tile = map.GetTileAtIndex(index);
            if (tile != null && tile.IsVehicleTile())
            {
                map.ClearMapObjects(tile);
            }
        }


        /**
        * map generator
        */

        public CBTile CreateTile(CBTile.TileType tileType,CBDirection direction)
        {
            CBTile tile = new CBTile(tileType, direction);
            AddTile(tile);
            return tile;
        }

        public int GetLastTileIndex()
        {
            // Returns the running total, which is the index the next created tile will receive.
            return map.GetTileTotalCount();
        }

        public void CreateMapObjects(System.Collections.Generic.List<CBMapObject> mapObjects, CBTile tile)
        {
            if (mapObjects == null)
            {
                return;
            }

            foreach (CBMapObject mapObject in mapObjects)
            {
                // Keeps the generated column and replaces the row with the tile's index.
                MapPosition newPosition = new MapPosition(mapObject.GetPosition().x, tile.GetIndex());
                mapObject.SetPosition(newPosition);
                map.AddMapObject(mapObject, tile);
            }
        }
    }
}
