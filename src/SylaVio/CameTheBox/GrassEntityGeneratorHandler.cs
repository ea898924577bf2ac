/*
 * Places one to three static objects in distinct columns of a grass tile, never in disabledIndex.
 * When the next tile is a road, the first object is a near-road entity and the rest are grass
 * entities.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SylaVio.CameTheBox
{
	public class GrassEntityGeneratorHandler : CBMapObjectGeneratorHandler
	{
		private int fieldWidth;

		private int disabledIndex;

		private System.Random random;

		private List<int> indexes;

		public GrassEntityGeneratorHandler (int fieldWidth, int disabledIndex)
		{
			this.fieldWidth = fieldWidth;
			this.disabledIndex = disabledIndex;

			this.random = new System.Random ();
			this.indexes = new List<int> ();
		}

		public List<CBMapObject> GenerateMapObjects (CBTile.TileType currentType, CBTile.TileType? nextType)
		{
			var list = new List<CBMapObject> ();
			this.indexes.Clear ();

			// Next(1, 4) excludes 4, so amount is 1, 2 or 3.
			int amount = this.random.Next (1, 4);
			bool isLastCreated = false;

			for (int i = 0; i < amount; i++) {
				int value = this.random.Next (this.fieldWidth);

				// Rejection sampling ends only if at least amount columns other than disabledIndex
				// exist in 0 to fieldWidth−1.
				while (this.indexes.Contains (value) || value == this.disabledIndex) {
					value = this.random.Next (this.fieldWidth);
				}

				this.indexes.Add (value);

				if (nextType.HasValue) {
					if ((nextType == CBTile.TileType.roadTop && nextType.HasValue) ||
						(nextType == CBTile.TileType.roadMiddle && nextType.HasValue)) {
						// Example: fieldWidth 5, disabledIndex 2, next roadMiddle, and draws 4
						// then 0 give a NearRoadEntity at column 4 and a GrassEntity at column 0.
						if ( ! isLastCreated) {
							list.Add (new CBMapObject (new MapPosition (value, 0), CBMapObjectType.NearRoadEntity, CBMapObjectAbility.Static));
							isLastCreated = true;
							continue;
						}
					}
				}
					 
				list.Add (new CBMapObject (new MapPosition (value, 0), CBMapObjectType.GrassEntity, CBMapObjectAbility.Static));

			}

			return list;
		}
	}
}
