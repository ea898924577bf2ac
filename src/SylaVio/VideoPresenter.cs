/*
 * The first time the component is enabled, it downloads a JSON video list from urlData. Each
 * entry's code becomes a VideoSourceItemImpl, and the resulting array goes to a VideoLoaderImpl
 * backed by YouTubeHandler. That loader reports to the listener component on listenerGO. The
 * request is observed on the main thread and fails after five seconds.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using UniRx;

namespace SylaVio
{
	public class VideoPresenter : MonoBehaviour
	{
		public GameObject listenerGO;
		public string urlData;
		private VideoLoaderListener listener;
		private VideoLoader loader;
		private VideoLoaderHandler handler;
		
		void OnEnable()
		{
			// The loader is created before the request completes, so enabling the component again
			// never starts a second download.
			if (this.loader == null)
			{
				try
				{
					{
						listener = this.listenerGO.GetComponent (typeof(VideoLoaderListener)) as VideoLoaderListener;
                        loader = new VideoLoaderImpl (new YouTubeHandler (), listener);
						// This outer start/end pair wraps the inner pair sent by LoadVideoList, so
						// a successful load gives the listener two start and two end calls.
						listener.OnVideoLoadStartLoading ();

						ObservableWWW.Get(urlData).ObserveOnMainThread().Timeout(TimeSpan.FromSeconds(5.0f)).Subscribe (
							x => {
							try
							{
								JSONResultData resultData = Newtonsoft.Json.JsonConvert.DeserializeObject<JSONResultData>(x);
								if (resultData != null)
								{
									VideoSourceItem[] videos = new VideoSourceItem[resultData.video.Count];
									for (int i = 0; i < resultData.video.Count; i++)
									{
										JSONVideoItem video = resultData.video[i];
										videos[i] = new VideoSourceItemImpl(video.code);
									}
									// An empty list skips the loader, which leaves only the outer
									// start and end.
									if (videos.Length > 0)
									{
										loader.LoadVideoList(videos);
									}
								}
							}
							catch(Exception e)
							{
								listener.OnVideoLoadInvalid(e.Message);
							}
							listener.OnVideoLoadEndLoading();
						}, (ex) => {
							listener.OnVideoLoadEndLoading();
						});

						
					}
				}
				catch (Exception)
				{
				    listener.OnVideoLoadEndLoading();
				}
			}
		}
	}

	/// <summary>
	/// Shape of the downloaded JSON; of each entry, only code is used.
	/// </summary>
	public class JSONResultData {
		public List<JSONVideoItem> video;
	}
	
	public class JSONVideoItem {
		public int id {set;get;}
		public string type {set;get;}
		public string code {set;get;}
	}
}
