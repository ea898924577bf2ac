/*
 * Draws a weighted index in which the item drawn last time weighs replayProbability instead of
 * probability, which makes repeats likelier or rarer.
 */
using System.Collections.Generic;

namespace SylaVio.CameTheBox
{
	public class ProbabilityReplay
	{
		private ProbabilityReplayItem[] items;

		/// <summary>
		/// A value of -1 means there is no previous draw, so the first Next uses only the plain
		/// probabilities.
		/// </summary>
		private int lastIndex = -1;

		public ProbabilityReplay (ProbabilityReplayItem[] items)
		{
			this.items = items;
		}

		public int Next ()
		{
			var weights = new List<float> (this.items.Length);
			for (int i = 0; i < this.items.Length; i++) {
				weights.Add (i == this.lastIndex ? this.items [i].replayProbability : this.items [i].probability);
			}

			this.lastIndex = RandomFromDistribution.RandomChoiceFollowingDistribution (weights);
			return this.lastIndex;
		}
	}
}
