/*
 * A panel of pet commands that stays in the scene and is toggled rather than destroyed. Init wires
 * every command item to this panel and hooks the close and respawn buttons. Respawning asks for
 * confirmation through a dialog loaded from Resources.
 */
using System.Collections.Generic;
using Assets.Scripts.UI.MainMenuControllers;
using UnityEngine;

namespace Assets.Scripts.UI.Pets
{
	public class PetsPanel : UIView 
	{
		public GameObject CloseCollider;
		public List<PetsPanelItem> Commands;
		public GameObject RespawnButton;

		public override void Init (Controllers.GameManager gameManager)
		{
			base.Init(gameManager);
			// Set after base.Init so that Hide deactivates Root instead of destroying the panel.
			Hideable = true;

			foreach (var petsPanelItem in Commands)
			{
				petsPanelItem.Init(gameManager, this);
			}
			UIEventListener.Get(CloseCollider).onClick += OnCloseClick;
			UIEventListener.Get(RespawnButton).onClick += RespawnClick;
		}

		void RespawnClick(GameObject go)
		{
			
			// Each click creates a new dialog instance under the first NGUI root, and RespawnPet
			// runs only if the player confirms.
			var confirmDialogPanel = ShowPanel("Prefabs/UI/MainMenu/ConfirmDialogPanel") as UiConfirmDialogPanel;
			confirmDialogPanel.Init(new Dictionary<string, object> { { "text", "ui-confirm_respawn_pet" } });
			confirmDialogPanel.TitleLabel.text = Localization.Get("ui-warning");
			confirmDialogPanel.OnConfirm += () =>
			{
				GameManager.Player.PetsManager.RespawnPet();
			};
		}
		
		public static UiMenuPanel ShowPanel(string panelPath)
		{
			var prefab = Resources.Load<GameObject>(panelPath);
			return NGUITools.AddChild(UIRoot.list[0].gameObject, prefab).GetComponent<UiMenuPanel>();
		}

		void OnCloseClick(GameObject go)
		{
			Hide();
		}
	}
}
