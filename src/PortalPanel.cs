/*
 * A portal travel dialog. The first use costs 100 MysticalCrystal; once the PortalOpened pref is
 * set, travel is free. Init picks the labels from that pref. Show adds the diary entry once,
 * tracked by the DiaryPortal pref. SetIsland must be called before travel, because LoadIsland
 * loads the scene by that name.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Models;
using Assets.Scripts.Models.Items.Food;
using Assets.Scripts.Models.Items.Resource;
using Assets.Scripts.UI;
using Assets.Scripts.UI.Menu;
using UnityEngine;

public class PortalPanel : Assets.Scripts.UI.UIView {
	public GameObject TravelButton;

	public GameObject CancelButton;
	public UILabel DescrLabel;
	public UILabel PriceLabel;
	public UILabel ButtonLabel;
	public UISprite PriceSpirte;

	private string _islandName;
	
	/// <summary>
	/// Used both in the "x100" label and in the crystal check and charge.
	/// </summary>
	private int price = 100;
	public override void Init(Assets.Scripts.Controllers.GameManager gameManager) {
		base.Init(gameManager);
		Hideable = true;
		
		// The pref is read only here, so the labels switch to "go" the next time the panel is
		// initialised.
		if (Assets.Scripts.PlayerPrefbsManager.IsTrue("PortalOpened")) {
			DescrLabel.enabled = false;
			ButtonLabel.text = Localization.Get("go");
			PriceLabel.enabled = false;
			PriceSpirte.enabled = false;
		} else {
			DescrLabel.enabled = true;
			ButtonLabel.text = Localization.Get("open");
			PriceLabel.text = "x" + price;	
		}
		
		
		UIEventListener.Get(TravelButton).onClick += OnTravelButtonClick;
		UIEventListener.Get(CancelButton).onClick += OnCancelButtonClick;
	}
	
	/// <summary>
	/// Returns true whatever base.Show returned.
	/// </summary>
	public override bool Show() {
		base.Show();
		if (!Assets.Scripts.PlayerPrefbsManager.IsTrue("DiaryPortal")) {
			Assets.Scripts.PlayerPrefbsManager.SetTrue("DiaryPortal");
			GameManager.SoundManager.PlaySound("write_diary", null, 0.8f);
			GameManager.Player.MainHud.ShowAddedToDiaryLabel();
		}
		return true;
	}

	public void SetIsland(string islandName) {
		_islandName = islandName;
	}

	private void OnTravelButtonClick(GameObject go) {
		LoadIsland();
	}

	private void LoadIsland() {
		// Travel goes ahead with enough crystals or an opened portal. For example, 99 crystals and
		// an unopened portal starts the red flash instead.
		if (GameManager.Player.Inventory.GetAmountResource(typeof(Assets.Scripts.Models.Items.Other.MysticalCrystal)) >= price || Assets.Scripts.PlayerPrefbsManager.IsTrue("PortalOpened")) {

			//show loading screen
			GameObject.FindWithTag("LoadingScreen").GetComponent<UIPanel>().enabled = true;
			
			// Crystals are charged only on the pass that opens the portal.
			if (!Assets.Scripts.PlayerPrefbsManager.IsTrue("PortalOpened")) {
				GameManager.Player.Inventory.UseResource(
				typeof (Assets.Scripts.Models.Items.Other.MysticalCrystal), price);	
			}
			
			var anotherIslands = Assets.Scripts.PlayerPrefbsManager.IsTrue("AnotherPlayerIslands");
			if (!anotherIslands) {
				GameManager.SaveProgress(false, false);
			}
			
			// Set on every successful travel, which makes later travel free.
			Assets.Scripts.PlayerPrefbsManager.SetTrue("PortalOpened");

			var rootObjects = UIRoot.list[0].GetComponentsInChildren<Assets.Scripts.UI.UIView>(true);
			
			for (int i = 0; i < rootObjects.Length; i++) {
				Destroy(rootObjects[i].gameObject);
			}
			PlayerPrefs.SetInt("from_portal", 1);
			Application.LoadLevel(_islandName);

			Hide();
		} else {
			StartCoroutine(TweenToRed());
		}
	}

	/// <summary>
	/// The price label turns red over 0.5 s, then fades back to white over 0.5 s.
	/// </summary>
	private IEnumerator TweenToRed() {
		TweenColor.Begin(PriceLabel.gameObject, 0.5f, Color.red);
		yield return new WaitForSeconds(0.5f);
		TweenColor.Begin(PriceLabel.gameObject, 0.5f, Color.white);
	}

	private void OnCancelButtonClick(GameObject go) {
		Hide();
	}
}
