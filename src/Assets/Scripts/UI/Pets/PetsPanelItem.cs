/*
 * A button for one pet command: clicking it sets the current pet's state to CommandType and closes
 * the owning panel.
 */
using Assets.Scripts.Controllers;
using UnityEngine;

namespace Assets.Scripts.UI.Pets
{
	public class PetsPanelItem : MonoBehaviour 
	{
		public PetCommand CommandType;
		private GameManager _gameManager;
		private PetsPanel _mainPanel;
		// Use this for initialization
		public void Init (GameManager gameManager, PetsPanel mainPanel) 
		{
			_gameManager = gameManager;
			_mainPanel = mainPanel;
			// Each Init call adds another click subscription, so the command runs once per Init
			// call on every click.
			UIEventListener.Get(gameObject).onClick += OnCommandClick;
		}

		private void OnCommandClick(GameObject go)
		{
			_gameManager.Player.PetsManager.CurrentPet.SetState(CommandType);
			_mainPanel.Hide();
		}
	}
}
