using System;
using GooglePlayGames;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;

namespace Assets.Scripts.Controllers
{
	/// <summary>
	/// Signs in to Google Play Games and keeps the progress in its cloud saved game.
	/// </summary>
	public class GooglePlayServicesController : MonoBehaviour
	{
		private const string SavedGameName = "Save01";

		private GameManager _gameManager;

		/// <summary>
		/// The last progress written to or read from the cloud.
		/// </summary>
		public byte[] SaveData { get; private set; }

		public void Init(GameManager gameManager)
		{
			_gameManager = gameManager;
			PlayGamesPlatform.Activate();
			Social.localUser.Authenticate(success => { });
		}

		public void SaveGame(byte[] data)
		{
			SaveData = data;
			OpenSavedGame((status, game) =>
			{
				if (status == SavedGameRequestStatus.Success)
				{
					PlayGamesPlatform.Instance.SavedGame.CommitUpdate(game, new SavedGameMetadataUpdate(), data, null);
				}
			});
		}

		/// <summary>
		/// Reads the cloud save into SaveData; the callback is told whether there was one.
		/// </summary>
		public void LoadGame(Action<bool> onLoaded)
		{
			OpenSavedGame((status, game) =>
			{
				if (status != SavedGameRequestStatus.Success)
				{
					onLoaded(false);
					return;
				}
				PlayGamesPlatform.Instance.SavedGame.ReadBinaryData(game, (readStatus, data) =>
				{
					var loaded = readStatus == SavedGameRequestStatus.Success && data.Length > 0;
					if (loaded)
					{
						SaveData = data;
					}
					onLoaded(loaded);
				});
			});
		}

		private static void OpenSavedGame(Action<SavedGameRequestStatus, ISavedGameMetadata> onOpened)
		{
			PlayGamesPlatform.Instance.SavedGame.OpenWithAutomaticConflictResolution(SavedGameName,
				DataSource.ReadCacheOrNetwork, ConflictResolutionStrategy.UseLongestPlaytime, onOpened);
		}
	}
}
