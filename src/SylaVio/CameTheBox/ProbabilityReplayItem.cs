/*
 * Weight pair: probability for a normal draw, and replayProbability when this item was drawn last.
 */
namespace SylaVio.CameTheBox
{
	public class ProbabilityReplayItem
	{
		public float probability;
		public float replayProbability;

		public ProbabilityReplayItem (float probability, float replayProbability)
		{
			this.probability = probability;
			this.replayProbability = replayProbability;
		}
	}
}
