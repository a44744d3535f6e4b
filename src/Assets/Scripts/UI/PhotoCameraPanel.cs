/*
 * A photo save panel that reports the user's choice through OnClickSave, passing true for the
 * Facebook button and false for the gallery button, and hides itself after any button. The result
 * label starts disabled. ShowResultLabel shows it with a green success or red failure message,
 * fades it out and disables it again.
 */
using UnityEngine;
using System.Collections;

namespace Assets.Scripts.UI
{
	public class PhotoCameraPanel : UIView
	{
		public GameObject CloseButton;
		public GameObject GalleryButton;
		public GameObject FacebookButton;
		public UILabel ResultLabel;

		public System.Action<bool> OnClickSave;

		// Use this for initialization
		private void Start () 
		{
			ResultLabel.enabled = false;
		}
		
		public override void Init (Controllers.GameManager gameManager) 
		{
			base.Init (gameManager);
			Hideable = true;
			
			UIEventListener.Get(CloseButton).onClick += OnCloseClick;
			UIEventListener.Get(GalleryButton).onClick += OnGalleryButtonClick;
			UIEventListener.Get(FacebookButton).onClick += OnFacebookButtonClick;
		}

		IEnumerator ShowResultLabel(bool success)
		{
			ResultLabel.enabled = true;
			if (success)
			{
				ResultLabel.color = Color.green;
				ResultLabel.text = Localization.Get("saved_sucess");
			}
			else
			{
				ResultLabel.color = Color.red;
				ResultLabel.text = Localization.Get("not_save_photo");
			}

			// Duration 0 makes the label transparent at once. The fade-in starts a frame later and
			// lasts 1 s, the label stays fully visible for about 1 s more, then it fades out over
			// 1 s before being disabled.
			TweenAlpha.Begin(ResultLabel.gameObject, 0f, 0f);
			yield return new WaitForEndOfFrame();
			TweenAlpha.Begin(ResultLabel.gameObject, 1f, 1f);

			yield return new WaitForSeconds(2);

			TweenAlpha.Begin(ResultLabel.gameObject, 1f, 0f);

			yield return new WaitForSeconds(1f);
			
			ResultLabel.enabled = false;
		}

		private void OnFacebookButtonClick(GameObject go)
		{
			if (OnClickSave != null)
				OnClickSave(true);
			Hide();
		}
		
		private void OnGalleryButtonClick(GameObject go)
		{
			if (OnClickSave != null)
				OnClickSave(false);
			Hide();
		}
		
		void OnCloseClick(GameObject go)
		{
			Hide();
		}

		private void OnDestroy()
		{
			StopAllCoroutines();
		}
	}
}
