using Assets.Scripts.Controllers;
using UnityEngine;

namespace Assets.Scripts.UI.HUD
{
	/// <summary>
	/// The HUD's extra bars: the sprint reserve, and the oxygen, which shows only while the player
	/// is short of breath.
	/// </summary>
	public class AdditionalStatsController : MonoBehaviour
	{
		public UISprite RunLevelSprite;
		public UISprite OxygenSprite;
		public GameObject OxygenObject;

		private GameManager _gameManager;

		public void Init(GameManager gameManager)
		{
			_gameManager = gameManager;
		}

		private void Update()
		{
			if (_gameManager == null || _gameManager.Player == null)
				return;
			var player = _gameManager.Player;
			RunLevelSprite.fillAmount = player.RunLevel / 100f;
			OxygenSprite.fillAmount = player.O2Level / 100f;
			if (OxygenObject.activeSelf != player.O2Level < 100f)
				OxygenObject.SetActive(player.O2Level < 100f);
		}
	}
}
