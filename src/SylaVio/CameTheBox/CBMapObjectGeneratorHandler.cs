/*
 * Produces map objects for a tile type, given the next tile type, which may be null.
 */
using System.Collections.Generic;

namespace SylaVio.CameTheBox
{
    public interface CBMapObjectGeneratorHandler
    {
        List<CBMapObject> GenerateMapObjects(CBTile.TileType currentType, CBTile.TileType? nextType);
    }
}
