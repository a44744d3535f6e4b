using System.Collections;
using Assets.Scripts.Controllers;
using UnityEngine;

namespace Assets.Scripts.Models.Interactive
{
	/// <summary>
	/// Shows its panel unless the AnotherPlayerIslands preference is set.
	/// </summary>
	public class VaultLockInteractive : MonoBehaviour, IBaseInteractive
	{
		public GameObject Panel;

		private GameManager _gameManager;
		private UI.UIView _panel;    

		public string IsNotUsingLocalization { get { return "cant_use_on_other_island"; } }

		public bool IsUsing()
		{
			return true;
		}

		public void Hide()
		{
		}

		public bool Use()
		{
			if(PlayerPrefbsManager.IsTrue("AnotherPlayerIslands", 0)){
				return false;
			}
			// The panel comes only after Init's wait; before then a use does nothing.
			if (_panel == null)
				return true;
			_panel.Show();
			return true;
		}
		void Start() {
			StartCoroutine(Init());
		}
		/// <summary>
		/// The panel exists only after a 2 second wait plus one frame, and Use before then does
		/// nothing.
		/// </summary>
		private IEnumerator Init()
		{	
			yield return new WaitForSeconds(2f);
			_gameManager = FindObjectOfType<GameManager>();
			yield return new WaitForEndOfFrame();
			_panel = _gameManager.DisplayManager.ShowView(this.Panel, null);
			_panel.Init(this._gameManager);
			_panel.Hide();
		}
	}
}
