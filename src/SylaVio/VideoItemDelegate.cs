/*
 * Callback contract that receives a chosen VideoItem for playback.
 */
namespace SylaVio
{
	public interface VideoItemDelegate
	{
		void PlayVideoItem(VideoItem item);
	}
}
