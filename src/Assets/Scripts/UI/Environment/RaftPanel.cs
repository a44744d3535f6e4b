/*
 * Handles the raft panel's two buttons. Travel either returns home from another player's island or
 * fetches another player's save. The way home saves the progress made there, then clears the flag
 * and the stored save. The way out stores the fetched save, the flag and the robbed-islands count
 * in PlayerPrefs, then loads that save's last island. Both ways end in LoadIsland, which shows the
 * loading screen, destroys the UI views and loads the scene.
 */
using System;
using Assets.Scripts.Controllers;
using Assets.Scripts.Models;
using Assets.Scripts.WorkWithFiles;
using fastJSON;
using UnityEngine;

namespace Assets.Scripts.UI.Environment
{
	/// <summary>
	/// The raft's travel. From home it sails to the island of another player, whose save comes from
	/// the server; the island start then lays that player's constructions and placed items. From
	/// another player's island it sails home, keeping what was taken there.
	/// </summary>
	public class RaftPanel : UIView
	{
		public GameObject TravelButton;
		public GameObject CancelButton;

		public override void Init(GameManager gameManager)
		{
			base.Init(gameManager);
			Hideable = true;
			UIEventListener.Get(TravelButton).onClick += OnTravelButtonClick;
			UIEventListener.Get(CancelButton).onClick += OnCancelButtonClick;
		}

		private void OnTravelButtonClick(GameObject go)
		{
			if (PlayerPrefbsManager.IsTrue("AnotherPlayerIslands"))
			{
				GameManager.SaveProgressOnOtherIsland();
				PlayerPrefs.SetInt("AnotherPlayerIslands", 0);
				PlayerPrefs.DeleteKey("AnotherPlayerIslandSave");
				LoadIsland(PlayerPrefs.GetString("LastIsland", "SmallIsland"));
				return;
			}

			string anotherPlayerSave;
			try
			{
				// A failed fetch is logged and treated like an empty save, so the player gets the
				// same red notice.
				anotherPlayerSave = GameManager.DbManager.GetSave();
			}
			catch (Exception e)
			{
				Debug.LogError(e.Message);
				anotherPlayerSave = string.Empty;
			}
			if (string.IsNullOrEmpty(anotherPlayerSave))
			{
				GameManager.Player.MainHud.InfoLog.ShowText(Localization.Get("cant_find_island"), -1f, InfoLogTextColor.Red);
				return;
			}

			// The player's own progress is saved before any pref changes. If decrypting or parsing
			// the other save throws, it throws before the flag and the stored save are written.
			GameManager.SaveProgress();
			JSON.Instance.Parameters.EnableAnonymousTypes = true;
			var island = PlayerSaveItemModel.ParseJsonStringToSaveItemModel(AES.Decrypt(anotherPlayerSave, "")).LastIslandName;

			PlayerPrefs.SetString("AnotherPlayerIslandSave", anotherPlayerSave);
			PlayerPrefs.SetInt("AnotherPlayerIslands", 1);
			// For example, 2 robbed islands become 3, and achievements receive the new total.
			var robbedIslands = PlayerPrefs.GetInt("AmountRobbedIslands", 0) + 1;
			PlayerPrefs.SetInt("AmountRobbedIslands", robbedIslands);
			Achievements.ChangeAmountRobbedIslands(robbedIslands);
			// A save with no last island name leads to SmallIsland, the same default the way home
			// uses.
			LoadIsland(string.IsNullOrEmpty(island) ? "SmallIsland" : island);
		}

		private void LoadIsland(string islandName)
		{
			GameObject.FindWithTag("LoadingScreen").GetComponent<UIPanel>().enabled = true;
			// Passing true includes inactive views, so hidden panels are destroyed too before the
			// scene changes.
			foreach (var view in UIRoot.list[0].GetComponentsInChildren<UIView>(true))
			{
				Destroy(view.gameObject);
			}
			Application.LoadLevel(islandName);
		}

		private void OnCancelButtonClick(GameObject go)
		{
			Hide();
		}
	}
}
