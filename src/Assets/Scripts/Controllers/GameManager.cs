/*
 * Sets up and runs the app session and each game scene. Start adds session-wide components to this
 * GameObject (analytics, Google Play services, save/load, sound, JSON messages), picks the
 * language, and initialises Facebook, in-app purchases, the database and Twitter objects. It also
 * records whether hack tools are installed. OnLevelWasLoaded removes the per-scene managers on
 * every load and, for any level other than 0, starts OnStartGame. That coroutine builds the scene
 * managers and the player one frame apart, loads progress from a source chosen by PlayerPrefs
 * flags, then fades out the loading screen. The screenshot and Facebook methods share _infoLog to
 * report success, and OnDestroy undoes the session state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Controllers.World;
using Assets.Scripts.Multiplayer;
using Assets.Scripts.UI.MainMenuControllers;
using MySql.Data.MySqlClient;
using UnityEngine;
using Assets.Scripts.Models;
using Assets.Scripts.Models.MultiplayerWorld;
using Facebook;

namespace Assets.Scripts.Controllers
{
	/// <summary>
	/// The main class for a game business logic control. 
	/// </summary>
	public class GameManager : MonoBehaviour
	{
		/// <summary>
		/// Must already reference an instance when Start runs, because Start calls Init on it with
		/// no null check.
		/// </summary>
		public IapStoreManager IapManager;

		/// <summary>
		/// Start sets this back to None.
		/// </summary>
		public MultiplayerMode CurrentMultiplayerMode = MultiplayerMode.None;

		/// <summary>
		/// Director-level object which maintains the analytics session.
		/// </summary>
		public AnalyticsSystem Analytics { get; set; }

		/// <summary>
		/// Director-level objects for game manage.
		/// </summary>
		public SaveLoadManager SaveLoadManager { get; set; }

		/// <summary>
		/// Google Play services controller.
		/// </summary>
		public GooglePlayServicesController GooglePlayServicesController { get; private set; }

		/// <summary>
		/// A game display criptor manager
		/// </summary>
		public DisplayManager DisplayManager { get; private set; }

		/// <summary>
		/// A game resources manager.
		/// </summary>
		public GameResourcesManager ResourcesManager { get; private set; }

		/// <summary>
		/// A game sounds manager.
		/// </summary>
		public SoundManager SoundManager { get; private set; }

		public ConstructionManager ConstructionManager { get; private set; }

		/// <summary>
		/// Класс управления вещами на земле на игровой сцене.
		/// </summary>
		public GroundPlacedItemsController GroundPlacedItemsController { get; private set; }

		/// <summary>
		/// Replaced by a new DBManager in Start; OnDestroy disconnects whatever instance is held
		/// here, if any.
		/// </summary>
		public DBManager DbManager;

		public WorldObjectsCreator WorldObjectsCreator { get; private set; }
		public JsonMessagesManager JsonMessagesManager { get; private set; }

		/// <summary>
		/// Filled in OnStartGame from the object tagged "Player"; it stays null until that
		/// coroutine reaches that step.
		/// </summary>
		public PlayerViewController Player { get; set; }
	    public TwitterManager TwitterManager;
		/// <summary>
		/// Set once in Start; it is always false on platforms other than Android, where no scan is
		/// done.
		/// </summary>
		public bool HasHackTools { get; private set; }

		public Action OnChangeCapsAction;

		/// <summary>
		/// Awake runs before Start; the integer Random.Range excludes its upper bound, so RandomInt
		/// falls in 4..101.
		/// </summary>
		private void Awake()
		{
			// Обновление случайной куртки для новой сессии.
			ItemHolder.RandomInt = UnityEngine.Random.Range(4, 102);
		}

		private void Start() {
			// Caps rendering at 30 frames per second for the whole app.
			Application.targetFrameRate = 30;

			Analytics = gameObject.AddComponent<AnalyticsSystem>();
			Analytics.StartSession();

			GooglePlayServicesController = gameObject.AddComponent<GooglePlayServicesController>();
			// Google Play services receive this manager, as the other managers below do, so they
			// can reach each other through it.
			GooglePlayServicesController.Init(this);

			// Инициализация игровых менеджеров.
			// !!! Внмиание !!! -> Нижеследующие строчки отвечают за создание нужных менеджеров и их логической очередности.

			if (SaveLoadManager == null) {
				// Only created when nothing has assigned a SaveLoadManager before Start;
				// OnStartGame repeats the same fallback in case it is still null.
				SaveLoadManager = gameObject.AddComponent<SaveLoadManager>();
				SaveLoadManager.Init(this);
			}

			if (SoundManager == null)
				SoundManager = gameObject.AddComponent<SoundManager>();

			// Set before JsonMessagesManager and the static message factory are initialised with
			// this manager.
			fastJSON.JSON.Instance.Parameters.EnableAnonymousTypes = true; 

			JsonMessagesManager = gameObject.AddComponent<JsonMessagesManager>();
            JsonMessagesManager.Init(this);

			CurrentMultiplayerMode = MultiplayerMode.None;

			FactoryManager.JsonMessageFactory.Init(this);

			// Определение языка игры.
			if (PlayerPrefs.HasKey("Language"))
			{

				// A stored "Language" preference wins; otherwise a Russian system language gives
				// "Russian" and any other gives "English".
				Localization.language = PlayerPrefs.GetString("Language");
			}
			else
			{
				if (Application.systemLanguage == SystemLanguage.Russian)
				{
					Localization.language = "Russian";
				}
				else
				{
					Localization.language = "English";
				}
			}

			// Both callbacks are empty, so nothing waits on Facebook initialisation.
			FB.Init(this.OnInitComplete, this.OnHideUnity);

			IapManager.Init(this);

			// Обработка исключительного случая: утилита для взлома устройства и игры.
			HasHackTools = CheckHackTools();

			DbManager = new DBManager();

            TwitterManager = new TwitterManager();

			// Поварка по завершению записи скриншота.
			ScreenshotManager.ScreenshotFinishedSaving += ScreenshotManagerOnScreenshotFinishedSaving;
        }

		/// <summary>
		/// Cleanup runs on every load, so the previous scene's display, resources, construction and
		/// world components are gone before OnStartGame adds new ones; level 0 gets only the
		/// cleanup.
		/// </summary>
		private void OnLevelWasLoaded(int level)
		{
			ClearAllSubmanagers();

			if (level != 0) // Если загружена игровая сцена:
			{
				StartCoroutine(OnStartGame());
			}
		}




		/// <summary>
		/// Вся логика игровой сцены.
		/// </summary>
		/// <returns></returns>
		public IEnumerator OnStartGame()
		{
			Analytics.LogScreen("GameStart");
			// The scene must contain an object tagged "LoadingScreen" with a UIPanel; it stays
			// fully opaque while the steps below run and is faded at the end.
			GameObject loadingScreen = GameObject.FindWithTag("LoadingScreen");
			loadingScreen.GetComponent<UIPanel>().enabled = true;
			loadingScreen.GetComponent<UIPanel>().alpha = 1.0f;
			// Menu panels under the first UIRoot are destroyed before the game managers are built.
			UiMenuPanel[] menuPanels = UIRoot.list[0].GetComponentsInChildren<UiMenuPanel>();
			foreach (UiMenuPanel uiMenuPanel in menuPanels)
			{
				Destroy(uiMenuPanel.gameObject);
			}

			// The steps below run in a fixed order (display, resources, construction, player,
			// world objects, spawn zones, sound, placed items, progress load), each followed by a
			// wait until the end of the frame.
			yield return new WaitForEndOfFrame();

			// Display package.
			DisplayManager = gameObject.AddComponent<DisplayManager>();
			DisplayManager.Init(this);
			yield return new WaitForEndOfFrame();

			// Resource package.
			ResourcesManager = gameObject.AddComponent<GameResourcesManager>();
			ResourcesManager.Init(this);
			yield return new WaitForEndOfFrame();

			ConstructionManager = gameObject.AddComponent<ConstructionManager>();
			ConstructionManager.Init(this);
			yield return new WaitForEndOfFrame();

			Player = GameObject.FindWithTag("Player").GetComponent<PlayerViewController>();
			// Reads the "LoadFromServer" preference here, before the load branch below deletes
			// that key.
			Player.BackpackType = SaveLoadManager.GetBackpackType(PlayerPrefbsManager.IsTrue("LoadFromServer"));
			Player.Init(this);
			yield return new WaitForEndOfFrame();

			WorldObjectsCreator = gameObject.AddComponent<WorldObjectsCreator>();
			WorldObjectsCreator.Init(this);
			yield return new WaitForEndOfFrame();

			var spawnZonesGo = GameObject.Find("SpawnZones");
			if (spawnZonesGo != null)
			{
				// Spawn zones are optional; scenes without a "SpawnZones" object skip this step.
				spawnZonesGo.GetComponent<ResourceSpawnZonesAgregator>().Init(this);
			}

			yield return new WaitForEndOfFrame();

			// Если SoundManager не создали ранее присоединяем компонент которые уже есть на объекте.
			if (SoundManager == null)
			{
				// Reuses a SoundManager component already on this object before adding a new one.
				SoundManager = gameObject.GetComponent<SoundManager>() ?? gameObject.AddComponent<SoundManager>();
			}

			// Player sounds play through the player's own AudioSource.
			SoundManager.PlayerSoundSource = Player.GetComponent<AudioSource>();
			yield return new WaitForEndOfFrame();

			// Ground placed items controller.
			var placedItemsContrGo = new GameObject();
			// The placed-items controller gets its own root GameObject at the world origin, so
			// ClearAllSubmanagers does not remove it.
			placedItemsContrGo.name = "GroundPlacedItemsController";
			placedItemsContrGo.transform.position = Vector3.zero;
			placedItemsContrGo.transform.rotation = Quaternion.identity;

			GroundPlacedItemsController = placedItemsContrGo.AddComponent<GroundPlacedItemsController>();
			yield return new WaitForEndOfFrame();


			// If loading on HOME
			if (SaveLoadManager == null) {
				SaveLoadManager = gameObject.GetComponent<SaveLoadManager>() ?? gameObject.AddComponent<SaveLoadManager>();
				SaveLoadManager.Init(this);
			}

			// Priority is fixed: another player's islands, then the server, then the cloud, else
			// the device. The server and cloud flags are deleted so they apply to one load only;
			// AnotherPlayerIslands is reset in OnDestroy.
			if (PlayerPrefs.GetInt("AnotherPlayerIslands", 0) == 1)
			{
				// Whether load from other player.
				SaveLoadManager.LoadingProgressOnEnemyIslands();
			}
			else if (PlayerPrefs.GetInt("LoadFromServer", 0) == 1)
			{
				// Whether Myself SERVER
				PlayerPrefs.DeleteKey("LoadFromServer");
				SaveLoadManager.LoadProgress(true);
			}
            else if (PlayerPrefs.GetInt("LoadFromCloud", 0) == 1)
            {
                // Whether Myself CLOUD
                PlayerPrefs.DeleteKey("LoadFromCloud");
                SaveLoadManager.LoadProgress(false, true);
            }
			else
			{
				// Whether Myself device.
				SaveLoadManager.LoadProgress();
			}
			yield return new WaitForEndOfFrame();

			// HABIBAT zones
			var habibatPrefab = Resources.Load<GameObject>("Prefabs/FromScenes/" + Application.loadedLevelName + "/HabibatZones/HabibatZonesController");
			// The prefab path is built from the current level name, so each game scene needs its
			// own HabibatZonesController prefab under Resources.
			Instantiate(habibatPrefab);

			// Waits 1 s, fades the panel to alpha 0.1 over 2 s, and waits another 2 s so the fade
			// finishes before the panel is disabled.
			yield return new WaitForSeconds(1);
			TweenAlpha.Begin(loadingScreen, 2.0f, 0.1f);
			yield return new WaitForSeconds(2);
			loadingScreen.GetComponent<UIPanel>().enabled = false;
		}

		/// <summary>
		/// Уничтожение менеджеров.
		/// </summary>
		public void ClearAllSubmanagers()
		{
			// Only these four components on this GameObject are destroyed; save/load, sound, JSON,
			// analytics and Google Play components stay across scenes.
			DisplayManager displayManager = gameObject.GetComponent<DisplayManager>();
			if (displayManager != null)
				Destroy(displayManager);

			GameResourcesManager resourcesManager = gameObject.GetComponent<GameResourcesManager>();
			if (resourcesManager != null)
				Destroy(resourcesManager);

			ConstructionManager constructionManager = gameObject.GetComponent<ConstructionManager>();
			if (constructionManager != null)
				Destroy(constructionManager);

			WorldObjectsCreator worldObjectsCreator = gameObject.GetComponent<WorldObjectsCreator>();
			if (worldObjectsCreator != null)
				Destroy(worldObjectsCreator);
		}

		/// <summary>
		/// Метод вызывающий сохранения
		/// </summary>
		/// <param name="onBed"></param>
		/// <param name="saveToDatabase"></param>
		public void SaveProgress(bool onBed = false, bool saveToDatabase = false)
		{
			// Logs a "SaveGame" screen and then passes both flags to SaveLoadManager unchanged.
			Analytics.LogScreen("SaveGame");
            SaveLoadManager.SaveProgress(onBed, saveToDatabase);
		}

        public void SaveProgressToCloud()
        {
            Analytics.LogScreen("SaveGame to Cloud");
            // Sets the fourth argument to true and the other flags to false.
            SaveLoadManager.SaveProgress(false, false, null, true);
        }

		public void SaveProgressOnOtherIsland()
		{
			Analytics.LogScreen("Go Home");
			// Used on another player's islands instead of SaveProgress.
			SaveLoadManager.SaveProgressOnEnemyIslands();
		}

		// Facebook методы инициализации.

		private void OnInitComplete()
		{
		}

		private void OnHideUnity(bool isGameShown)
		{
		}


		/// <summary>
		/// Проверка устройства имеет ли оно хак-утилиты.
		/// </summary>
		/// <returns>True - Имеет, False - НЕ имеет.</returns>
		private bool CheckHackTools()
		{
			// Uses JNI through AndroidJavaClass to get the package manager from the current
			// activity and list installed applications with GET_META_DATA.
			if (Application.platform == RuntimePlatform.Android)
			{
				var pluginClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
				var activity = pluginClass.GetStatic<AndroidJavaObject>("currentActivity");
				var GET_META_DATA = new AndroidJavaClass("android.content.pm.PackageManager").GetStatic<int>("GET_META_DATA");
				var pm = activity.Call<AndroidJavaObject>("getPackageManager");
				var applicationsList = pm.Call<AndroidJavaObject>("getInstalledApplications", new object[] { GET_META_DATA });
				var size = applicationsList.Call<int>("size");
				for (var i = 0; i < size; i++)
				{
					var app = applicationsList.Call<AndroidJavaObject>("get", new object[] { i });
					try
					{
						// Each app label is lowercased and checked against a fixed list of
						// substrings, and the first match returns true. An exception on one entry
						// is swallowed, so the scan moves on to the next app.
						var appName = pm.Call<string>("getApplicationLabel", app);
						if (appName.ToLower().Contains("freedom") ||
							appName.ToLower().Contains("cc.madkite.freedom") ||
							appName.ToLower().Contains("madkite.freedom") ||
							appName.ToLower().Contains("luckypatcher") ||
							appName.ToLower().Contains("lackypatch") ||
							appName.ToLower().Contains("com.android.vending.billing.inappbillingservice.luck") ||
							appName.ToLower().Contains("com.blackmartalpha") ||
							appName.ToLower().Contains("org.blackmart.market") ||
							appName.ToLower().Contains("com.allinone.free") ||
							appName.ToLower().Contains("com.repodroid.app") ||
							appName.ToLower().Contains("org.creeplays.hack") ||
							appName.ToLower().Contains("com.baseappfull.fwd"))
						{
							return true;
						}
					}
					catch (Exception)
					{
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Метод, щелкающий затвором камеры, делающий скриншот, и сейвящий его либо на Faceboock профиль, либо в папку
		/// на Android-устройстве. 
		/// </summary>
		/// <param name="infoLog">Информационный лог экрана.</param>
		/// <param name="toFacebook">Если true - на Facebook, false - в галерею.</param>
		/// <returns></returns>
		public IEnumerator MakePhotography(InfoLogTextController infoLog, bool toFacebook = true)
		{
			// Kept for the upload and gallery-save callbacks, which report success through it
			// later.
			_infoLog = infoLog;
			yield return new WaitForSeconds(0.5f);
			// Щелкнуть затвором камеры.
			SoundManager.PlaySound("camera_shutter");

			// When already logged in, the upload starts at once; otherwise it starts from
			// OnFacebookLogin after a login with those permissions. A gallery save reports through
			// the ScreenshotFinishedSaving event subscribed in Start.
			if (toFacebook)
			{
				// Сохранить фотографию на FB.
				if (FB.IsLoggedIn)
				{
					StartCoroutine(SendScreenshotToFacebook());
				}
				else
				{
					FB.Login("public_profile,publish_actions,user_friends", OnFacebookLogin);
				}
			}
			else
			{
				// Инициализация SocialGalerySaver методом сохранения текстурного объекта в Android-gallery.
				StartCoroutine(ScreenshotManager.Save("MyScreenshot", "Survival"));
			}
		}

		private void OnFacebookLogin(FBResult result)
		{
			// A failed login does nothing, so no screenshot is sent and no message is shown.
			if (result.Error != null)
			{
			}
			else
			{
				if (FB.IsLoggedIn)
				{
					StartCoroutine(SendScreenshotToFacebook());
				}
			}
		}

		private InfoLogTextController _infoLog;

		/// <summary>
		/// Метод по загрузке скриншота в фейсбук профиль пользователя.
		/// </summary>
		/// <returns></returns>
		private IEnumerator SendScreenshotToFacebook()
		{
			// ReadPixels must run after the frame has finished rendering, or it may capture an
			// incomplete image.
			yield return new WaitForEndOfFrame();
			var width = Screen.width;    // Размер запрашиваемого скриншота.
			var height = Screen.height;  // 

			// Captures the whole screen into an RGB24 texture without mipmaps and then encodes it
			// as PNG.
			var tex = new Texture2D(width, height, TextureFormat.RGB24, false);
			tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
			tex.Apply();

			var image = tex.EncodeToPNG();

			var wwwForm = new WWWForm();
			// Time.time makes the file name differ between uploads in one session.
			var picName = "Teldavo_" + Time.time + ".png";
			wwwForm.AddBinaryData("image", image, picName);

			// Posts the PNG form to the Graph API "me/photos" endpoint; UploadPhotoToFacebook
			// handles the response.
			FB.API("me/photos", Facebook.HttpMethod.POST, UploadPhotoToFacebook, wwwForm);
		}

		private void UploadPhotoToFacebook(FBResult result)
		{
			// The success text appears before the response is parsed. If the response parses to a
			// dictionary, a feed post is made that links to the photo by its returned "id".
			_infoLog.ShowText(Localization.Get("saved_sucess"), -1, InfoLogTextColor.Green);
		    
            Dictionary<string, object> data = fastJSON.JSON.Instance.Parse(result.Text) as Dictionary<string, object>;
		    if (data != null)
		    {
                FB.Feed(FB.UserId, "https://play.google.com/store/apps/details?id=com.weldatro.lostworld", Localization.Get("I_survive_on_island"), string.Empty, string.Empty, "https://www.facebook.com/photo.php?fbid="+data["id"], string.Empty, string.Empty, string.Empty, string.Empty, null);
            }
		}

		private void ScreenshotManagerOnScreenshotFinishedSaving()
		{
			_infoLog.ShowText(Localization.Get("saved_sucess"), -1, InfoLogTextColor.Green);
		}

		// Closes database connection.
		void OnDestroy()
		{
			// Clears the flag so the next OnStartGame loads the player's own progress unless the
			// flag is set again. The static event is unsubscribed so it no longer calls into a
			// destroyed manager.
			PlayerPrefs.SetInt("AnotherPlayerIslands", 0);
			ScreenshotManager.ScreenshotFinishedSaving -= ScreenshotManagerOnScreenshotFinishedSaving;

			if (DbManager != null)
			{
				DbManager.Disconnect();
			}
		}


	}
}
