/*
 * An offer window for the starter pack in-app purchase. Init wires the buy and cancel buttons,
 * fills the current and old price labels from the Unity IAP product catalog, and shows a fixed
 * profit text. Hide is handed to the IAP manager as the purchase callback.
 */
using Assets.Scripts.Models;
using UnityEngine;
using UnityEngine.Purchasing;

public class StarterPackPanel : Assets.Scripts.UI.UIView
{
    public GameObject BuyButton;
    public GameObject CancelButton;
    public UILabel PriceLabel;
    public UILabel OldPriceLabel;
    public UILabel ProffitLabel;

    public override void Init(Assets.Scripts.Controllers.GameManager gameManager)
    {
        base.Init(gameManager);
        Hideable = true;
        UIEventListener.Get(BuyButton).onClick += OnBuyButtonClick;
        UIEventListener.Get(CancelButton).onClick += OnCancelButtonClick;
        GetPrice(PriceLabel, "starter_pack");
        GetPrice(OldPriceLabel, "starter_pack_old");
        ProffitLabel.text = Localization.Get("proffit") + " 900%";
    }

    void OnMarketPurchase(string itemId)
    {
        switch (itemId)
        {
            case "starter_pack":
				Hide();
                break;
        }
    }

    void OnBuyButtonClick(GameObject go)
    {
        // Hide is passed as the callback, so the panel closes whenever the IAP manager invokes it.
        GameManager.IapManager.BuyProductId("starter_pack", Hide);
    }

    void OnCancelButtonClick(GameObject go)
    {
        Hide();
    }

    void GetPrice(UILabel label, string itemId)
    {
        // With no store controller the label is cleared. With a store but no product of that id,
        // the label keeps its prefab text.
        if (IapStoreManager.StoreController != null)
        {
            var product = IapStoreManager.StoreController.products.WithID(itemId);
            if (product != null)
            {
                label.text = product.metadata.localizedPriceString;
            }
        }
        else
        {
            label.text = string.Empty;
        }
    }
}
