/*
 * An about panel whose back button opens the main menu panel and hides this one.
 */
using System.Collections.Generic;
using Assets.Scripts.UI.MainMenuControllers;
using UnityEngine;

public class UiAboutPanel : UiMenuPanel
{
	public UiMenuButton BackButton;

	private void Start()
	{
		Init();
	}

	public override void Init(Dictionary<string, object> param = null)
	{
		base.Init(param);

		// Assigning with = replaces any earlier click handler, so repeated Init calls leave
		// exactly one.
		UIEventListener.Get(BackButton.gameObject).onClick = BackButtonClicked;
	}

	private void BackButtonClicked(GameObject go)
	{
		ShowPanel(MainMenuPrefabPath);
		Hide();
	}
}
