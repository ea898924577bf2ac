/*
 * Produces map rows on demand. A handler, chosen by the index of the next tile, supplies a batch
 * of tile outputs, and CBMapGeneratorDelegate turns them into tiles one at a time. Pending outputs
 * wait in the queue, so a batch spreads over several Generate calls. A new handler is consulted
 * only when the queue is empty.
 */
using Helper;
using Range = Helper.Range;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SylaVio.CameTheBox
{
    public interface CBMapGeneratorDelegate
    {
        int GetLastTileIndex();
        CBTile CreateTile(CBTile.TileType tileType, CBDirection direction);
        void CreateMapObjects(List<CBMapObject> mapObjects, CBTile tile);
    }

    public class CBMapGenerator
    {
        private CBMapGeneratorDelegate _delegate;
        private Dictionary<Range, List<CBMapTileGeneratorHandler>> handlers;
        private Random random;
        private Queue<CBTileGeneratorOutput> queue;
        int fieldWidth;

        public CBMapGenerator(CBMapGeneratorDelegate _delegate, int fieldWidth)
        {
            this._delegate = _delegate;
            this.random = new Random();
            this.queue = new Queue<CBTileGeneratorOutput>();
            this.fieldWidth = fieldWidth;
        }

        public void SetHandlers (Dictionary<Range, List<CBMapTileGeneratorHandler>> handlers) {
            this.handlers = handlers;
        }

        public void Generate(int count) {
            for (int i = 0; i < count; i++) {
                Generate();
            }
        }

        /// <summary>
        /// Each call creates at most one tile: a pending output if there is one; otherwise a fresh
        /// batch is loaded and the call repeats to take its first item.
        /// </summary>
        public void Generate() {
            
            if (queue.Count > 0) {
                CBTileGeneratorOutput output = queue.Dequeue();
                CBTile createdTile = _delegate.CreateTile(output.tileType, output.direction);
                _delegate.CreateMapObjects(output.mapObjects, createdTile);
                return ;
            }

            CBMapTileGeneratorHandler handler = GetHandler();
            if (handler == null) {
                return;
            }

            queue = handler.GenerateTiles();

            // call itself recursive
            Generate();
        }

        private CBMapTileGeneratorHandler GetHandler()
        {

            if (_delegate == null) {
                return null;
            }

            // The next tile's index selects the range; for example, 45 falls in the 41 to 100
            // range that the builder sets up.
            int lastIndex = _delegate.GetLastTileIndex ();
            foreach (KeyValuePair <Range, List<CBMapTileGeneratorHandler>> element in handlers)
            {
                if (!lastIndex.In(element.Key)) {
                    continue;
                }
                return ExtractHandler(element.Value);
            }

            // An index outside every range falls back to the last entry in the dictionary's
            // enumeration order.
            var lastHandler = handlers.LastOrDefault();

            return ExtractHandler(lastHandler.Value);
        }

        private CBMapTileGeneratorHandler ExtractHandler(List<CBMapTileGeneratorHandler> list)
        {
            if (list == null)
            {
                return null;
            }

            int length = list.Count;
            if (length == 1)
            {
                return list[0];
            }

            // When a range has several handlers, each has an equal chance; Next(length) returns a
            // value from 0 to length minus 1.
            int random = this.random.Next (length);
            return list[random];

        }
    }
}
