/*
 * A bed sleep window whose save button calls SaveProgress(true, false). It then destroys all UI
 * views, the main HUD and the persistent object before loading the main menu. The close button
 * just destroys the window.
 */
using UnityEngine;

public class UiSleepOnBedView : Assets.Scripts.UI.UIView {

	public GameObject CloseWindowButton;
	public GameObject SaveAndExitButton;

	// Use this for initialization
	public override void Init (Assets.Scripts.Controllers.GameManager gameManager) 
	{
		
		// Hideable is left false, so the inherited Hide would destroy this view.
		base.Init(gameManager);
		
		UIEventListener.Get(SaveAndExitButton).onClick += SaveAndExitButtonClicked;
		UIEventListener.Get(CloseWindowButton).onClick += CloseWindow;
		
	}
	
	private void SaveAndExitButtonClicked(GameObject go)
	{
		GameManager.SaveProgress(true, false);
		
		OnExitClicked();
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
		// Destroy is deferred until the end of the frame, so this method keeps running even after
		// its own view was queued for destruction above.
		CloseWindow(null);
	}
	
	private void CloseWindow(GameObject go)
	{
		Destroy(gameObject);
	}
}
