/*
 * Opens a SlotMachinePanel. Start finds the GameManager by tag, creates the panel, initializes it
 * and hides it. Use then switches the panel between shown and hidden, always returning true.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.UI.Environment;
using UnityEngine;

namespace Assets.Scripts.Models.Interactive
{
	public class SlotMachineInteractive : MonoBehaviour, IBaseInteractive
	{
		public GameObject PanelPrefab;
		public string IsNotUsingLocalization { get { return "cant_use_on_other_island"; } }

		private SlotMachinePanel _panel;
		private GameManager _gameManager;

		private void Start()
		{
            _gameManager = GameObject.FindWithTag("GameManager").GetComponent<GameManager>();
            _panel = _gameManager.DisplayManager.ShowView(PanelPrefab, null) as SlotMachinePanel;
			_panel.Init(_gameManager);
			_panel.Hide();
		}

		public bool Use()
		{
            if (!_panel.IsShowing)
            {
                _panel.Show();
            }
            else
            {
                _panel.Hide();
            }
			return true;
		}

		/// <summary>
		/// Always reports true, whether or not the panel is showing.
		/// </summary>
		public bool IsUsing()
		{
			return true;
		}

		public void Hide()
		{
			_panel.Hide();
		}
	}
}
