using UnityEngine;
using AppodealAds.Unity.Api;
using AppodealAds.Unity.Common;

namespace SylaVio {
	public class AppodealNonSkipCommercialHandler : IRewardedVideoAdListener, AdCommercialHandler {
		const int videoType = Appodeal.REWARDED_VIDEO;
		AdCommercialListener listener;
		string appKey;

		public AppodealNonSkipCommercialHandler(string appKey, AdCommercialListener listener) {
			if (listener == null) {
				throw new UnityException("Appodeal listener is null");
			}

			this.listener = listener;
			this.appKey = appKey;
		}

		public void Init() {
			Appodeal.setRewardedVideoCallbacks(this);
			Appodeal.disableLocationPermissionCheck();
			Appodeal.initialize(appKey, videoType);
		}

		public bool isLoaded() {
			return Appodeal.isLoaded(videoType);
		}

		public void Show() {
			// Nothing loaded counts as finished, so game flow does not wait for an ad that will
			// not arrive.
			if (!isLoaded()) {
				listener.OnAdCommercialFinished();
				return;
			}
			Appodeal.show(videoType);
		}

		#region IRewardedVideoAdListener implementation

		public void onRewardedVideoLoaded()
		{
			Debug.Log("onRewardedVideoLoaded");
			listener.OnAdCommercialLoaded();
		}

		public void onRewardedVideoFailedToLoad()
		{
			Debug.Log("onRewardedVideoFailedToLoad");
			listener.OnAdCommercialFailedToLoad();
		}

		public void onRewardedVideoShown()
		{
			Debug.Log("onRewardedVideoShown");
			listener.OnAdCommercialShown();
		}

		/// <summary>
		/// amount and name are ignored; any finished rewarded video is reported the same way.
		/// </summary>
		public void onRewardedVideoFinished(int amount, string name)
		{
			Debug.Log("onRewardedVideoFinished");
			listener.OnAdCommercialFinished();
		}

		public void onRewardedVideoClosed()
		{
			Debug.Log("onRewardedVideoClosed");
			listener.OnAdCommercialClosed();
		}

		#endregion
	}

	public class AppodealSkipCommercialHandler : ISkippableVideoAdListener, AdCommercialHandler {
		const int videoType = Appodeal.SKIPPABLE_VIDEO;
		AdCommercialListener listener;
		string appKey;

		public AppodealSkipCommercialHandler(string appKey, AdCommercialListener listener) {
			if (listener == null) {
				throw new UnityException("Appodeal listener is null");
			}

			this.listener = listener;
			this.appKey = appKey;
		}

		public void Init() {
			// Only the skippable handler calls confirm before initializing.
			Appodeal.confirm(videoType);
			Appodeal.setSkippableVideoCallbacks(this);
			Appodeal.disableLocationPermissionCheck();
			Appodeal.initialize(appKey, videoType);
		}

		public bool isLoaded() {
			return Appodeal.isLoaded(videoType);
		}

		public void Show() {
			if (!isLoaded()) {
				listener.OnAdCommercialFinished();
				return;
			}
			Appodeal.show(videoType);
		}

		#region ISkippableVideoAdListener

		public void onSkippableVideoLoaded()
		{
			listener.OnAdCommercialLoaded();
		}

		public void onSkippableVideoFailedToLoad()
		{
			listener.OnAdCommercialFailedToLoad();
		}

		public void onSkippableVideoShown()
		{
			listener.OnAdCommercialShown();
		}

		public void onSkippableVideoFinished()
		{
			listener.OnAdCommercialFinished();
		}

		public void onSkippableVideoClosed()
		{
			listener.OnAdCommercialClosed();
		}

		#endregion
	}

	public class EditorCommercialHandler : AdCommercialHandler {
		AdCommercialListener listener;

		public EditorCommercialHandler(AdCommercialListener listener) {
			if (listener == null) {
				throw new UnityException("Listener is null");
			}

			this.listener = listener;
		}

		#region AdCommercialHandler implementation

		public void Init() {
			// do nothing
		}

		/// <summary>
		/// Always reports loaded, yet Show goes to the failed-to-load callback, so in the editor
		/// callers take their failure path.
		/// </summary>
		public bool isLoaded()
		{
			return true;
		}

		public void Show()
		{
			listener.OnAdCommercialFailedToLoad();
		}

		#endregion
	}
}
