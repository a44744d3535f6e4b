/*
 * Shows two purchase buttons with their store prices. Init fades the panel almost out, waits until
 * the store controller exists, fades the panel in, fills in both price labels and hooks each
 * button to buy its product. OnMarketPurchase plays a thank-you message for either of the two
 * product ids.
 */
using System.Collections;
using Assets.Scripts.Controllers;
using UnityEngine;

public class HelpUsController : MonoBehaviour
{
	public GameObject HelpButton0;
	public GameObject HelpButton1;

	public UILabel HelpUs0Label;
	public UILabel HelpUs1Label;
	public GameObject ThankYou;

	private GameManager _gameManager;

	private void Start()
	{
		_gameManager = GameObject.FindWithTag("GameManager").GetComponent<GameManager>();
		StartCoroutine(Init());
	}

	private IEnumerator Init()
	{
		// The panel stays nearly invisible until prices can be shown.
		TweenAlpha.Begin(gameObject, 0.03f, 0.01f);
		yield return new WaitForSeconds(1.0f);
		// GetPrice reads StoreController, so the coroutine polls every half second until it is
		// set.
		while (Assets.Scripts.Models.IapStoreManager.StoreController == null)
		{
			yield return new WaitForSeconds(0.5f);
		}
		TweenAlpha.Begin(gameObject, 0.5f, 1);

		GetPrice(HelpUs0Label, "help_0");
		GetPrice(HelpUs1Label, "help_1");

		UIEventListener.Get(HelpButton0).onClick += OnBuy0ButtonClick;
		UIEventListener.Get(HelpButton1).onClick += OnBuy1ButtonClick;
	}

	private void OnMarketPurchase(string itemId)
	{
		if (itemId == "help_0" || itemId == "help_1")
		{
			StartCoroutine(Thanks());
		}
	}

	private void OnBuy0ButtonClick(GameObject go)
	{
		_gameManager.IapManager.BuyProductId("help_0", null);
	}

	private void OnBuy1ButtonClick(GameObject go)
	{
		_gameManager.IapManager.BuyProductId("help_1", null);
	}

	private void GetPrice(UILabel label, string itemId)
	{
		var product = Assets.Scripts.Models.IapStoreManager.StoreController.products.WithID(itemId);
		// If the store does not know the id, the label keeps its existing text.
		if (product != null)
		{
			label.text = product.metadata.localizedPriceString;
		}
	}

	public IEnumerator Thanks()
	{
		ThankYou.SetActive(true);
		// Fades in over 0.5 s and holds. The 0.6 s wait outlasts the 0.5 s fade-out, so the object
		// is deactivated only once the fade is done.
		TweenAlpha.Begin(ThankYou, 0.5f, 1);
		yield return new WaitForSeconds(1.5f);
		TweenAlpha.Begin(ThankYou, 0.5f, 0);
		yield return new WaitForSeconds(0.6f);
		ThankYou.SetActive(false);
	}

	private void OnDestroy()
	{
		// Stops the polling in Init and any running thank-you sequence.
		StopAllCoroutines();
	}
}
