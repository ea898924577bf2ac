/*
 * Assembles the CBMapGenerator used by the game: a start handler for the opening rows and two
 * probability-driven handlers, easy and hard. Each handler is keyed by the range of tile indices
 * it serves. Grass tiles from both probability handlers get their objects from one shared
 * GrassEntityGeneratorHandler.
 */
using Helper;
using Range = Helper.Range;
using System.Collections.Generic;

namespace SylaVio.CameTheBox
{
    public class CBMapGeneratorBuilder : Builder<CBMapGenerator>
    {

        CBMapGeneratorDelegate _delegate;

        public CBMapGeneratorBuilder(CBMapGeneratorDelegate _delegate) {
            this._delegate = _delegate;
        }

        public CBMapGenerator Build()
        {

            // Each entry pairs a ProbabilityReplayItem with the tile type it applies to; the hard
            // table below uses the same three types with different values.
            CBTileGenerationInput[] easyProbabilities = {
                new CBTileGenerationInput(new ProbabilityReplayItem(0.1f, 0.1f), CBTile.TileType.grass),
                new CBTileGenerationInput(new ProbabilityReplayItem(0.7f, 0.8f), CBTile.TileType.roadMiddle),
                new CBTileGenerationInput(new ProbabilityReplayItem(0.05f, 0.005f), CBTile.TileType.sidewalk),
            };

            CBTileGenerationInput[] hardProbabilities = {
                new CBTileGenerationInput(new ProbabilityReplayItem(0.005f, 0.01f), CBTile.TileType.grass),
                new CBTileGenerationInput(new ProbabilityReplayItem(2f, 50f), CBTile.TileType.roadMiddle),
                new CBTileGenerationInput(new ProbabilityReplayItem(0.1f, 0.0005f), CBTile.TileType.sidewalk),
            };


            // Only grass has an object handler here, and both handlers receive this same
            // dictionary instance.
            Dictionary<CBTile.TileType, CBMapObjectGeneratorHandler> mapObjectHandlers = new Dictionary<CBTile.TileType, CBMapObjectGeneratorHandler>();
            mapObjectHandlers.Add(CBTile.TileType.grass, new GrassEntityGeneratorHandler(CBConstants.fieldWidth, CBConstants.obstacleIndexIgnore));

            CBStartGeneratorHandler startHandler = new CBStartGeneratorHandler(CBConstants.startGameField);
            CBMapGeneratorHandlerSimple easyHandler = new CBMapGeneratorHandlerSimple(easyProbabilities, CBConstants.generatorTileCount);
            CBMapGeneratorHandlerSimple hardHandler = new CBMapGeneratorHandlerSimple(hardProbabilities, CBConstants.generatorTileCount);
            easyHandler.SetHandlers(mapObjectHandlers);
            hardHandler.SetHandlers(mapObjectHandlers);


            Dictionary<Range, List<CBMapTileGeneratorHandler>> handlers = new Dictionary<Range,List<CBMapTileGeneratorHandler>>();

            // With startGameField at 12, indices 0 to 11 use the start handler, 12 to 40 the easy
            // one and 41 to 100 the hard one; both ends of each range are inclusive.
            handlers.Add((0).To(CBConstants.startGameField - 1), new List<CBMapTileGeneratorHandler> { startHandler});
            handlers.Add((CBConstants.startGameField).To(40), new List<CBMapTileGeneratorHandler> { easyHandler });
            handlers.Add((41).To(100), new List<CBMapTileGeneratorHandler> { hardHandler });

            CBMapGenerator mapGenerator = new CBMapGenerator( _delegate, CBConstants.fieldWidth);
            mapGenerator.SetHandlers(handlers);
            return mapGenerator;
        }
    }

   public struct CBTileGenerationInput {
        public ProbabilityReplayItem probability;
        public CBTile.TileType tileType;

        public CBTileGenerationInput(ProbabilityReplayItem probability, CBTile.TileType tileType) {
            this.probability = probability;
            this.tileType = tileType;
        }
    }

    public struct CBTileGeneratorOutput
    {
        public CBTile.TileType tileType;
        public CBDirection direction;
        public List<CBMapObject> mapObjects;

        /// <summary>
        /// An output starts with no map objects, which CreateMapObjects skips, and faces left until
        /// a handler sets its direction.
        /// </summary>
        public CBTileGeneratorOutput(CBTile.TileType tileType) {
            this.tileType = tileType;
            this.mapObjects = null;
            this.direction = CBDirection.left;
        }
    }
}
