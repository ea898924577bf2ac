/*
 * Base for tile-strip generators. It holds the tile count and a random source. When tile inputs
 * are given, it also holds a list of tile types and a probability replay built from the same
 * elements. Subclasses call base GenerateTiles to get the single reused queue emptied, fill it,
 * and look up per-type object generators registered through SetHandlers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SylaVio.CameTheBox
{
	public abstract class CBBaseMapGeneratorHandler : CBMapTileGeneratorHandler
	{
		protected int tileAmount;

		/// <summary>
		/// One queue instance is returned by every GenerateTiles call, so a caller must consume its
		/// contents before the next call clears it.
		/// </summary>
		private Queue<CBTileGeneratorOutput> queue;

		private Dictionary<CBTile.TileType, CBMapObjectGeneratorHandler> mapObjectHandlers;

		protected System.Random random;

		protected ProbabilityReplay probabilityReplay;

		protected List<CBTile.TileType> types;

		public CBBaseMapGeneratorHandler (CBTileGenerationInput[] elements, int tileAmount)
		{
			this.tileAmount = tileAmount;
			this.random = new System.Random ();

			this.queue = new Queue<CBTileGeneratorOutput> ();

			// With null input, as the start generator passes, types and probabilityReplay stay
			// null, which only suits subclasses that never draw a type.
			if (elements != null) {
				int length = elements.Length;
				var probabilities = new ProbabilityReplayItem[length];
				this.types = new List<CBTile.TileType> (length);

				for (int i = 0; i < length; i++) {
					// types[i] and probabilities[i] come from the same element, so an index drawn
					// from the replay maps straight to that element's tile type.
					this.types.Add (elements [i].tileType);
					probabilities [i] = elements [i].probability;
				}

				this.probabilityReplay = new ProbabilityReplay (probabilities);
			}


		}

		public void SetHandlers (Dictionary<CBTile.TileType, CBMapObjectGeneratorHandler> mapObjectHandlers)
		{
			this.mapObjectHandlers = mapObjectHandlers;
		}

		protected CBDirection GetRandomDirection ()
		{
			// Next(100) yields 0 to 99, so 0–49 give left and 50–99 give right: an even split.
			int value = this.random.Next (100);

			if (value < 50) {
				return CBDirection.left;
			} else {
				return CBDirection.right;
			}
		}

		public virtual Queue<CBTileGeneratorOutput> GenerateTiles ()
		{
			if (this.queue.Count > 0) {
				this.queue.Clear ();
			}

			return this.queue;
		}

		protected CBMapObjectGeneratorHandler GetMapObjectHandler (CBTile.TileType tileType)
		{
			if (this.mapObjectHandlers.ContainsKey (tileType)) {
				return this.mapObjectHandlers [tileType];
			} else {
				return null;
			}

		}
	}
}
