/*
 * Wraps each source in a YouTubeVideoItem and keeps the same order; an empty array gives an empty
 * array.
 */
namespace SylaVio
{
	public class YouTubeHandler : VideoLoaderHandler
	{
		public VideoItem[] LoadVideo(VideoSourceItem[] sources)
		{
			int count = sources.Length;
			VideoItem[] items = new VideoItem[count];
			for (int i = 0; i < count; i++)
			{
				items[i] = new YouTubeVideoItem(sources[i]);
			}
			return items;
		}
	}
}
