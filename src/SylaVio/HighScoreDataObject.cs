/*
 * Serializable player data holding a single highscore, zero by default, which prints as
 * "Highscore: N".
 */
using System;
using Newtonsoft.Json;

namespace SylaVio
{
	[Serializable]
	public class HighScoreDataObject : PlayerDataObjectBase
	{
		public HighScoreDataObject ()
		{
			this.highscore = 0;
		}

		public HighScoreDataObject(int highscore)
		{
			this.highscore = highscore;
		}

		override public string ToString()
		{
			return string.Format("Highscore: {0}", this.highscore); 
		}

		public int highscore { get; set; }
	}
}
