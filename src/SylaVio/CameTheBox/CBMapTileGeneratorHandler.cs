/*
 * Produces a queue of tile generator outputs in one call.
 */
using System.Collections.Generic;

namespace SylaVio.CameTheBox
{
    public interface CBMapTileGeneratorHandler
    {
        Queue<CBTileGeneratorOutput> GenerateTiles();
    }
}
