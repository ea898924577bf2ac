/*
 * Exposes the video id of the source and builds a YouTube thumbnail URL from it. The source is
 * read again on every call.
 */
namespace SylaVio
{
	public class YouTubeVideoItem : VideoItem
	{
		private VideoSourceItem source;
		
		public YouTubeVideoItem(VideoSourceItem source)
		{
			this.source = source;
		}
		
		public string GetId()
		{
			return this.source.GetVideoId();
		}
		
		public string GetPicture()
		{
			return "https://img.youtube.com/vi/" + this.source.GetVideoId() + "/0.jpg";
		}
	}
}
