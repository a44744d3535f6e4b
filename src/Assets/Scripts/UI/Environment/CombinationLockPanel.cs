/*
 * A lock dialog whose lock and unlock buttons each post a green message to the HUD info log and
 * close the panel. The handlers here change no other state.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.UI;
using UnityEngine;

namespace Assets.Scripts.UI.Environment {
	public class CombinationLockPanel : UIView {
		public GameObject LockButton;
		public GameObject UnlockButton;
		public GameObject CloseButton;

		/// <summary>
		/// Hideable is set after base.Init, so this value replaces whatever the base class set.
		/// </summary>
		public override void Init(GameManager gameManager) {
			base.Init(gameManager);
			Hideable = true;
			UIEventListener.Get(LockButton).onClick += OnLockClick;
			UIEventListener.Get(UnlockButton).onClick += OnUnlockClick;
			UIEventListener.Get(CloseButton).onClick += OnCloseClick;
		}

		private void OnCloseClick(GameObject go) {
			Hide();
		}

		private void OnUnlockClick(GameObject go) {
			GameManager.Player.MainHud.InfoLog.ShowText(Localization.Get("door_unlocked"), -1, InfoLogTextColor.Green);
			Hide();
		}

		private void OnLockClick(GameObject go) {
			GameManager.Player.MainHud.InfoLog.ShowText(Localization.Get("door_locked"), -1, InfoLogTextColor.Green);
			Hide();
		}
	}
}
