/*
 * A boat travel dialog. SetIsland must be called before a travel button is pressed, because
 * LoadIsland loads the scene by that name. The plain route costs 2 CoffeePack and opens the shop
 * on a shortfall. The meat route costs 6 MeatGrilled and turns MeatLabel red on a shortfall. On
 * success the resource is spent, progress is saved unless AnotherPlayerIslands is set, every
 * UIView under the first UIRoot is destroyed, from_boat is set and the scene is loaded.
 */
using System;
using Assets.Scripts.Models;
using Assets.Scripts.Models.Items.Food;
using Assets.Scripts.Models.Items.ShopItems;
using Assets.Scripts.Models.Items.Resource;
using Assets.Scripts.UI;
using Assets.Scripts.UI.Menu;
using UnityEngine;

public class BoatPanel : Assets.Scripts.UI.UIView {
	public GameObject TravelButton;
	public GameObject TravelMeatButton;
	public GameObject CancelButton;
	public UILabel MeatLabel;

	private string _islandName;

	public override void Init(Assets.Scripts.Controllers.GameManager gameManager) {
		base.Init(gameManager);
		Hideable = true;
		UIEventListener.Get(TravelButton).onClick += OnTravelButtonClick;
		UIEventListener.Get(CancelButton).onClick += OnCancelButtonClick;
		UIEventListener.Get(TravelMeatButton).onClick += OnTravelMeatButtonClick;
	}

	public void SetIsland(string islandName) {
		_islandName = islandName;
	}

	private void OnTravelButtonClick(GameObject go) {
		LoadIsland(typeof (CoffeePack), 2);
	}
	
	private void OnTravelMeatButtonClick(GameObject go) {
		LoadIsland(typeof (MeatGrilled), 6, false, MeatLabel);
	}

	/// <summary>
	/// The check uses &gt;=, so holding exactly the amount, for example 2 coffee packs, is enough.
	/// </summary>
	private void LoadIsland(Type typeResource, int amount, bool showShop = true, UILabel label = null) {
		if (GameManager.Player.Inventory.GetAmountResource(typeResource) >= amount) {
			
			//show loading screen
			GameObject.FindWithTag("LoadingScreen").GetComponent<UIPanel>().enabled = true;
			
			GameManager.Player.Inventory.UseResource(typeResource, amount);
			var anotherIslands = Assets.Scripts.PlayerPrefbsManager.IsTrue("AnotherPlayerIslands");
			if (!anotherIslands) {
				GameManager.SaveProgress(false, false);
			}
			
			// Passing true includes inactive views, and this panel is among them. Unity destroys
			// objects at the end of the frame, so Hide below still runs.
			var rootObjects = UIRoot.list[0].GetComponentsInChildren<Assets.Scripts.UI.UIView>(true);
			
			for (int i = 0; i < rootObjects.Length; i++) {
				Destroy(rootObjects[i].gameObject);
			}
		
			// Written before the load, so the flag is in place when the next scene starts.
			PlayerPrefs.SetInt("from_boat", 1);
			Application.LoadLevel(_islandName);
			
			Hide();	
		} else {
			if (showShop) {
				var shop = Resources.Load<GameObject>("Prefabs/UI/IngameShopPanel");
				NGUITools.AddChild(UIRoot.list[0].gameObject, shop)
					.GetComponent<UiIngameShopView>().Init(GameManager);
			} else if (label != null) {
				// Nothing in this panel resets the colour, so the label stays red afterwards.
				label.color = Color.red;
			}
		}
	}

	private void OnCancelButtonClick(GameObject go) {
		Hide();
	}

	/// <summary>
	/// Instantiates the prefab at a Resources path under the first UIRoot without calling Init on
	/// it.
	/// </summary>
	public static void ShowPanel(string panelPath) {
		var panel = Resources.Load<GameObject>(panelPath);
		NGUITools.AddChild(UIRoot.list[0].gameObject, panel);
	}
}
