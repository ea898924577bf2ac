/*
 * Shows one video thumbnail as a clickable tile. Init stores the item and delegate, then puts the
 * tile in a black, disabled, loading state. It then downloads the picture URL of the item. When
 * the download succeeds, the texture is shown, the spinner is hidden, and a click passes the item
 * to the PlayVideoItem method of the delegate.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace SylaVio
{
	public class VideoItemPresenter : MonoBehaviour
	{
		public RawImage image;
        public GameObject loading;
		
		public Button button;
		
		private VideoItem videoItem;
		private VideoItemDelegate _delegate;
		
		public void Init(VideoItem videoItem, VideoItemDelegate _delegate)
		{
			this.videoItem = videoItem;
			this._delegate = _delegate;

            this.loading.SetActive(true);
			
			this.image.color = Color.black;

            this.button.interactable = false;

            var pos = this.transform.localPosition;
            pos.z = 0;
            this.transform.localPosition = pos;

            // If the download fails, the tile stays black, disabled and loading, and only a log
            // line is printed.
            ObservableWWW.GetWWW(videoItem.GetPicture())
			             .Subscribe(
			                  (www) => 
			           {
				this.image.color = Color.white;
				
				Texture2D texture = new Texture2D(1, 1);
				www.LoadImageIntoTexture(texture);
				this.image.texture = texture;

                this.button.onClick.AddListener(this.ButtonClickHandler);
                this.button.interactable = true;

                this.loading.SetActive(false);
			             }, 
			        (ex) => 
			           {
				print("Load image error: " + ex.Message);
			           });
		}
		
		void ButtonClickHandler()
		{
			this._delegate.PlayVideoItem(this.videoItem);
		}
	}
}
