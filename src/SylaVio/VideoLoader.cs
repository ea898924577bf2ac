/*
 * Contract for starting a load of videos from VideoSourceItem entries.
 */
namespace SylaVio
{
	public interface VideoLoader
	{
		void LoadVideoList(VideoSourceItem[] source);
	}
}
