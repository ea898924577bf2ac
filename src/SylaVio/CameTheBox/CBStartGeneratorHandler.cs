/*
 * Generator for the opening strip: it passes no tile inputs and fills the shared queue with
 * tileAmount grass tiles, without directions or map objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SylaVio.CameTheBox
{
	public class CBStartGeneratorHandler : CBBaseMapGeneratorHandler
	{
		public CBStartGeneratorHandler (int tileAmount) : base (null, tileAmount)
		{
		}

		public override Queue<CBTileGeneratorOutput> GenerateTiles ()
		{
			var queue = base.GenerateTiles ();

			var range = Enumerable.Range (1, this.tileAmount);

			foreach (int i in range) {
				var item = new CBTileGeneratorOutput (CBTile.TileType.grass);

				queue.Enqueue (item);
			}

			return queue;
		}
	}
}
