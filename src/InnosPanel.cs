/*
 * A sacrifice dialog. The sacrifice button asks IapManager to buy the product "sacrifice_innos",
 * and the cancel button hides the panel.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.UI;
using UnityEngine;

public class InnosPanel : Assets.Scripts.UI.UIView {
	public GameObject SacrificeButton;
	public GameObject CancelButton;

	public override void Init(GameManager gameManager) {
		base.Init(gameManager);
		Hideable = true;
		UIEventListener.Get(SacrificeButton).onClick += OnSacrificeButtonClick;
		UIEventListener.Get(CancelButton).onClick += OnCancelButtonClick;
	}

	/// <summary>
	/// The panel stays open after the purchase request.
	/// </summary>
	private void OnSacrificeButtonClick(GameObject go) {
		GameManager.IapManager.BuyProductId("sacrifice_innos", null);
	}

	private void OnCancelButtonClick(GameObject go) {
		Hide();
	}
}
