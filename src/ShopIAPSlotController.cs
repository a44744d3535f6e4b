/*
 * One real-money shop row. It looks up the product by id when the store controller exists, shows
 * the reward text and the localised price, and forwards a buy click to IapManager.
 */
using Assets.Scripts.Controllers;
using UnityEngine;
using UnityEngine.Purchasing;

public class ShopIAPSlotController : MonoBehaviour {
	public UILabel NameLabel;
	public UILabel PriceLabel;
	public GameObject BuyButton;
	private string _itemId;
	
	private Product _product;
	
	private GameManager _gameManager;

	public void Init(GameManager gameManager, string itemId, string rewardString) {
		_gameManager = gameManager;

		// Without a store controller, _product stays null and the price label is left empty.
		if (Assets.Scripts.Models.IapStoreManager.StoreController!=null) {
			_product = Assets.Scripts.Models.IapStoreManager.StoreController.products.WithID(itemId);
		}
		_itemId = itemId;
		NameLabel.text = rewardString;
		GetPrice();
		UIEventListener.Get(BuyButton).onClick += BuyClicked;
	}

	private void GetPrice() {
		// The price is read only during Init and is empty when no product was found.
		PriceLabel.text = _product != null ? _product.metadata.localizedPriceString : string.Empty;
	}

	public void BuyClicked(GameObject go) {
		// The purchase request is passed on by id alone; the cached product is used only for the
		// price.
		_gameManager.IapManager.BuyProductId(_itemId, null);
	}
}
