/*
 * Runs a video load through the handler and reports it to the listener in a fixed order. First
 * comes start. Then comes either success with the items or invalid with the exception message. End
 * is sent last, even when the handler throws.
 */
using System;

namespace SylaVio
{
	public class VideoLoaderImpl : VideoLoader
	{
		private VideoLoaderListener listener;
		private VideoLoaderHandler handler;
		
		public VideoLoaderImpl(VideoLoaderHandler handler, VideoLoaderListener listener)
		{
			this.handler = handler;
			this.listener = listener;
		}
		
		public void LoadVideoList(VideoSourceItem[] source)
		{
			this.listener.OnVideoLoadStartLoading();
			
			try
			{
				VideoItem[] items = this.handler.LoadVideo(source);
				this.listener.OnVideoLoadSuccess(items);
			}
			catch (Exception e)
			{
				this.listener.OnVideoLoadInvalid(e.Message);
			}
			
			this.listener.OnVideoLoadEndLoading();
		}
	}
}
