/*
 * A sleep window that offers save-and-exit, an in-game shop and close, and that closes itself once
 * the player's energy rises above 5. When the AnotherPlayerIslands pref is 1, the exit button is
 * relabelled, the leave-progress warning shows and no save happens. Otherwise progress is saved
 * and a green confirmation is logged before the same teardown and main menu load as the bed view.
 */
using UnityEngine;

public class UiSleepView : Assets.Scripts.UI.UIView {
	
	public GameObject CloseWindowButton;
	public GameObject SaveAndExitButton;
	public GameObject OpenShopButton;
	
	public UILabel SaveExitLabel;
	public UILabel LeaveProgressLabel;
	
	private bool _isAnotherIslands;
	
	public override void Init (Assets.Scripts.Controllers.GameManager gameManager) 
	{
		base.Init(gameManager);

		// Only the exact value 1 counts. A missing key defaults to 0, so it leads to the saving
		// path.
		_isAnotherIslands = PlayerPrefs.GetInt("AnotherPlayerIslands", 0) == 1;
		
		SaveExitLabel.text = Localization.Get(_isAnotherIslands ? "menu-exit" : "menu-save_game");
		
		LeaveProgressLabel.enabled = _isAnotherIslands;
		
		UIEventListener.Get(CloseWindowButton).onClick += CloseWindow;
		UIEventListener.Get(SaveAndExitButton).onClick += SaveAndExitButtonClicked;
		UIEventListener.Get(OpenShopButton).onClick += OpenShopButtonClicked;
	}
	
	private void SaveAndExitButtonClicked(GameObject go)
	{
		if (!_isAnotherIslands)
		{
			GameManager.SaveProgress(false, false);
			GameManager.Player.MainHud.InfoLog.ShowText("Game saved", -1, InfoLogTextColor.Green);
		}

		OnExitClicked();
	}
	
    private void OpenShopButtonClicked(GameObject go)
    {
        var ingameShopPrefab = Resources.Load<GameObject>("Prefabs/UI/IngameShopPanel");
        // The shop is added under the first NGUI root beside this window, which is not destroyed
        // and stays open behind it.
        var ingameShop = NGUITools.AddChild(UIRoot.list[0].gameObject, ingameShopPrefab).GetComponent<Assets.Scripts.UI.Menu.UiIngameShopView>();
        ingameShop.Init(GameManager);
        ingameShop.SelectCategory("MainCategory");
    }
	
	private void OnExitClicked()
	{
		//Destroy all UI View
		Assets.Scripts.UI.UIView[] uiViews = UIRoot.list[0].GetComponentsInChildren<Assets.Scripts.UI.UIView>(true);
		foreach (var uiView in uiViews)
		{
			Destroy(uiView.gameObject);
		}

		if (GameManager.Player.MainHud != null)
		{
			Destroy(GameManager.Player.MainHud.gameObject);
		}

		DontDestroyObject destroyObject = FindObjectOfType<DontDestroyObject>();
		if (destroyObject != null)
		{
		    Destroy(destroyObject.gameObject);
		}

	    Application.LoadLevel("MainMenuScene");
		CloseWindow(null);
	}
	
	private void Update()
	{
		// Polled every frame, and the window closes as soon as energy passes 5, when the player
		// wakes. For example, 6 closes it and 5 keeps it open.
		if (GameManager.Player.Energy > 5)
		{
			CloseWindow(null);
		}
	}
	
	private void CloseWindow(GameObject go)
	{
		Destroy(gameObject);
	}
}
