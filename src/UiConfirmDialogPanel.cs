/*
 * Extends the warning dialog with a yes button, which runs OnConfirm when set and then destroys
 * the dialog.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.UI.MainMenuControllers;
using UnityEngine;

public class UiConfirmDialogPanel : UiWarningDialogPanel
{
	public UiMenuButton YesButton;
	public UILabel TitleLabel;
	public Action OnConfirm;

	public override void Init(Dictionary<string, object> param = null)
	{
		base.Init(param);
		UIEventListener.Get(YesButton.gameObject).onClick = YesButtonClicked;
	}

	private void YesButtonClicked(GameObject go)
	{
		if (OnConfirm != null)
		{
			OnConfirm();
		}
		// The dialog is destroyed after the callback, whether or not a callback was set.
		Destroy(gameObject);
	}
}
