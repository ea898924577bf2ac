/*
 * Builds one strip of tileAmount tiles: index 0 is always grass and the rest are drawn from the
 * probability replay. A second pass sets directions on sidewalks and road runs. A third pass
 * renames the last tile of each road run to roadTop and attaches map objects from the handler
 * registered for each type. Finally every tile is copied into the shared queue.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SylaVio.CameTheBox
{
	public class CBMapGeneratorHandlerSimple : CBBaseMapGeneratorHandler
	{
		public CBMapGeneratorHandlerSimple (CBTileGenerationInput[] elements, int tileAmount) : base (elements, tileAmount) {}

		public override Queue<CBTileGeneratorOutput> GenerateTiles ()
		{
			var queue = base.GenerateTiles ();

			var delayedQueue = new List<CBTileGeneratorOutput> ();

			// Range(1, tileAmount−1) adds tileAmount−1 drawn tiles after the grass one, so the
			// strip holds tileAmount tiles; tileAmount 1 yields only the grass tile.
			var range = Enumerable.Range (1, this.tileAmount - 1);

			var initial = new CBTileGeneratorOutput (CBTile.TileType.grass);
			delayedQueue.Add (initial);

			foreach (int i in range) {
				int value = this.probabilityReplay.Next ();
				CBTile.TileType type = this.types [value];

				var item = new CBTileGeneratorOutput (type);
				delayedQueue.Add (item);

			}

			int roadLength = 0;

			//Generating tile direction
			for (int i = 1; i < this.tileAmount; i++) {
				
				int next = i + 1;
				bool isOutOfRange = (next == this.tileAmount);

				if (delayedQueue [i].tileType == CBTile.TileType.sidewalk) {
					var sidewalk = delayedQueue [i];
					sidewalk.direction = this.GetRandomDirection();
					delayedQueue [i] = sidewalk;
					roadLength = 0;
				} else if (delayedQueue [i].tileType == CBTile.TileType.roadMiddle) {
					roadLength += 1;
					
					// A run is closed at its last road tile. Example: road at indices 3–7 gives
					// roadLength 5 there and evenIndex 2, so tiles 7 and 6 face right while 3–5
					// keep their constructed direction; a lone road tile gets a random one.
					if (isOutOfRange || delayedQueue[next].tileType != CBTile.TileType.roadMiddle)
					{
						if (roadLength == 1)
						{
							var road = delayedQueue[i];
							road.direction = this.GetRandomDirection();
							delayedQueue[i] = road;
						}
						else
						{
							int evenIndex = roadLength / 2;
							
							for (int j = 0; j < evenIndex; j++)
							{
								var road = delayedQueue[i - j];
								road.direction = CBDirection.right;
								delayedQueue[i - j] = road;
							}
						}
					}

				} else {
					roadLength = 0;
				}

			}

			//Enqueueing
			for (int i = 1; i < this.tileAmount; i++) {
				int next = i + 1;
				bool isOutOfRange = (next == this.tileAmount);

				//Check road type
				if (delayedQueue [i].tileType == CBTile.TileType.roadMiddle) {
					if (isOutOfRange) {
						var road = delayedQueue [i];
						road.tileType = CBTile.TileType.roadTop;
						delayedQueue [i] = road;
						continue;
					} else if  (delayedQueue [next].tileType != CBTile.TileType.roadMiddle) {
						var road = delayedQueue [i];
						road.tileType = CBTile.TileType.roadTop;
						delayedQueue [i] = road;
						continue;
					}
				}

				//Add map objects
				CBMapObjectGeneratorHandler handler = this.GetMapObjectHandler(delayedQueue[i].tileType);

				if (handler != null) {
					var tile = delayedQueue [i];
					tile.mapObjects = handler.GenerateMapObjects(delayedQueue [i].tileType,
						isOutOfRange ? null : (CBTile.TileType?)delayedQueue[next].tileType);
					delayedQueue [i] = tile;
				}

			}

			foreach (var item in delayedQueue) {
				queue.Enqueue (item);
			}

			return queue;
		}
	}
}
