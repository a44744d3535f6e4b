/*
 * A dialog for searching the dead man. The first search gives a CameraItem, sets
 * Player.SearchDeadMen, plays the diary sound and shows the diary label. Every later search only
 * fades a "nothing" label in and out. Hide stops a fade that is still running.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers;
using Assets.Scripts.Models;
using UnityEngine;
using System.Collections;
using Assets.Scripts.UI;
namespace Assets.Scripts.UI.Environment {
	public class DeadMenPanel : UIView {
		public GameObject SearchButton;
		public GameObject CancelButton;
		public UILabel NothingLabel;

		public override void Init(GameManager gameManager) {
			base.Init(gameManager);
			Hideable = true;
			NothingLabel.enabled = false;
			UIEventListener.Get(SearchButton).onClick += OnSearchButtonClick;
			UIEventListener.Get(CancelButton).onClick += OnCancelButtonClick;
		}

		private void OnSearchButtonClick(GameObject go) {
			// The flag decides between the first reward and the "nothing" fade.
			if (GameManager.Player.SearchDeadMen) {
				StartCoroutine(ShoNothingLabel());
			} else {
				var camera = ItemHolderFactory.GetItem("CameraItem", 1);
				// The pickup popup appears only when Add succeeds.
				if (GameManager.Player.Inventory.Add(camera)) {
					GameManager.Player.MainHud.ShowAddToInventoryItem(camera.Item.IconSprite, camera.Amount);	
				}
				// The flag is set whether or not Add succeeded, so the camera is offered only
				// once.
				GameManager.Player.SearchDeadMen = true;
				GameManager.SoundManager.PlaySound("write_diary", null, 0.8f);
				GameManager.Player.MainHud.ShowAddedToDiaryLabel();
			}
		}

		/// <summary>
		/// Timeline: the alpha is set to 0 at once and fades to 1 over 0.5 s. It holds until 1 s,
		/// fades to 0 over 0.5 s, and the label is disabled at 1.5 s.
		/// </summary>
		private IEnumerator ShoNothingLabel() {
			NothingLabel.enabled = true;
			TweenAlpha.Begin(NothingLabel.gameObject, 0,0);
			TweenAlpha.Begin(NothingLabel.gameObject, 0.5f, 1);
			yield return new WaitForSeconds(1);
			TweenAlpha.Begin(NothingLabel.gameObject, 0.5f, 0);
			yield return new WaitForSeconds(0.5f);
			NothingLabel.enabled = false;
		}

		private void OnCancelButtonClick(GameObject go) {
			Hide();
		}

		public override void Hide() {
			// Stops the fade so it does not keep running after the panel is hidden, and hides its
			// label, which the fade would have hidden at its end.
			StopAllCoroutines();
			NothingLabel.enabled = false;
			base.Hide();
		}
	}
}
