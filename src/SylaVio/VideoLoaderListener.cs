/*
 * Listener contract for load start, load end, success with items, and error text.
 */
namespace SylaVio
{
	public interface VideoLoaderListener
	{
		void OnVideoLoadStartLoading();
		void OnVideoLoadEndLoading();
		void OnVideoLoadSuccess(VideoItem[] items);
		void OnVideoLoadInvalid(string error);
	}
}
