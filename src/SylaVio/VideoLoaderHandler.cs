/*
 * Contract that turns VideoSourceItem sources into VideoItem results, returned directly.
 */
namespace SylaVio
{
	public interface VideoLoaderHandler
	{
		VideoItem[] LoadVideo(VideoSourceItem[] sources);
	}
}
