/*
 * Contract for a video source that exposes only a video id string.
 */
namespace SylaVio
{
	public interface VideoSourceItem
	{
		string GetVideoId();
	}
}
