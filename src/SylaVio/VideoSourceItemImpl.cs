/*
 * Holds one video id string and returns it unchanged.
 */
namespace SylaVio
{
	public class VideoSourceItemImpl : VideoSourceItem
	{
		private string id;
		
		public VideoSourceItemImpl(string id)
		{
			this.id = id;
		}
		
		public string GetVideoId()
		{
			return this.id;
		}
	}
}
