/*
 * Shows a dialog whose warning text is localized from the optional "text" key passed to Init. The
 * back button, wired in Start, just destroys the dialog.
 */
using System.Collections.Generic;
using Assets.Scripts.UI.MainMenuControllers;
using UnityEngine;

public class UiWarningDialogPanel : UiMenuPanel
{
    public UiMenuButton BackButton;
    public UILabel WarningText;

    void Start()
    {
        UIEventListener.Get(BackButton.gameObject).onClick = BackButtonClicked;
    }

    public override void Init(Dictionary<string, object> param = null)
    {
        base.Init(param);
        if (param != null && param.ContainsKey("text"))
        {
            WarningText.text = Localization.Get(param["text"] as string);
        }
    }

    void BackButtonClicked(GameObject go)
    {
        Hide();
    }
}
