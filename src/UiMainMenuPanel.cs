/*
 * Drives the main menu. Init finds the GameManager object, wires every button, shows the Facebook
 * buttons by login state, hides reward badges already claimed, and applies the video quality
 * level. Buttons either open another panel (show the next one, then hide this one), open an
 * overlay such as the shop or the confirm dialog, or start a scene. Every scene start follows one
 * sequence: destroy all menu panels under the first UIRoot, enable the tagged loading screen, then
 * load the island. Each Facebook action grants 100 caps once, tracked by its own PlayerPrefs flag.
 */
using System.Collections.Generic;
using Assets;
using Assets.Scripts.Controllers;
using Assets.Scripts.Models;
using Assets.Scripts.UI.MainMenuControllers;
using Assets.Scripts.UI.Menu;
using Assets.Scripts.WorkWithFiles;
using fastJSON;
using UnityEngine;

public class UiMainMenuPanel : UiMenuPanel
{
    public GameObject NewGameButton;
    public GameObject ContinueGameButton;
    public GameObject OptionsButton;
    public GameObject EarnMoneyButton;
    public GameObject AchievementsButton;
    public GameObject LeaderboardButton;
    public GameObject AboutButton;
    public GameObject ExitButton;

    public GameObject FacebookButton;
    
    public GameObject AddFriendsButton;
    public GameObject FeedButton;
    public GameObject FacebookLogoutButton;
    public UIGrid ButtonGrid;

    public GameObject FromCloudButton;

    public GameObject TwitterButton;

    /// <summary>
    /// Found by name in Init, so the scene must contain an object named GameManager. Every reward,
    /// analytics, login and cloud call goes through it.
    /// </summary>
    private GameManager _gameManager;

    void Start()
    {
        Init();
    }

    public override void Init(Dictionary<string, object> param = null)
    {
        base.Init(param);

        _gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();

        // Handlers set with = replace earlier ones. Those added with += would stack if Init ran
        // more than once.
        UIEventListener.Get(NewGameButton).onClick = NewGameClicked;
        UIEventListener.Get(ContinueGameButton).onClick = ContinueGameClicked;
        UIEventListener.Get(OptionsButton).onClick = OptionsClicked;
        UIEventListener.Get(EarnMoneyButton).onClick = OnShopClicked;
        UIEventListener.Get(ExitButton).onClick = ExitClicked;

        UIEventListener.Get(AchievementsButton).onClick = AchievementsClicked;
        
        UIEventListener.Get(FacebookButton).onClick += FacebookClicked;
        UIEventListener.Get(AddFriendsButton).onClick += AddFriendsClicked;
        UIEventListener.Get(FeedButton).onClick += ShareProgressClicked;

        UIEventListener.Get(LeaderboardButton).onClick += LeaderboardClicked;

        UIEventListener.Get(FromCloudButton).onClick += LoadFromCloudClicked;

        UIEventListener.Get(TwitterButton).onClick += OnTwitterButtonClick;
        UIEventListener.Get(AboutButton).onClick = AboutClicked;
        UIEventListener.Get(FacebookLogoutButton).onClick += OnFacebookLogoutClick;

        // The login button and the friends/feed pair are shown in opposite states. LoginCallback
        // and OnFacebookLogoutClick swap them the same way.
        FacebookButton.SetActive(!FB.IsLoggedIn);
        AddFriendsButton.SetActive(FB.IsLoggedIn);
        FeedButton.SetActive(FB.IsLoggedIn);

        // A flag of 1 means that reward was already paid, so its badge is hidden.
        if (PlayerPrefs.GetInt("facebook_connected", 0) == 1)
        {
            FacebookButton.GetComponent<UiMenuButton>().RewardObject.SetActive(false);
        }
        if (PlayerPrefs.GetInt("friend_added", 0) == 1)
        {
            AddFriendsButton.GetComponent<UiMenuButton>().RewardObject.SetActive(false);
        }
        if (PlayerPrefs.GetInt("shared", 0) == 1)
        {
            FeedButton.GetComponent<UiMenuButton>().RewardObject.SetActive(false);
        }
        SertQualitySettings();
    }

    private void SertQualitySettings()
    {
        // Both branches below assign videoQ, so this initial 2 is always replaced.
        var videoQ = 2;
        if (PlayerPrefs.HasKey("VideoQualityLevel"))
        {
            videoQ = PlayerPrefs.GetInt("VideoQualityLevel");
        }
        else
        {
            // Uses the same memory rule as the options panel. Under 600 MB or no shadows gives 0,
            // under 1200 gives 1, under 2200 gives 2, otherwise the engine's current level. The
            // result is saved so the options panel reads the same value.
            if (SystemInfo.systemMemorySize < 600 || !SystemInfo.supportsShadows)
            {
                videoQ = 0;
            }
            else if (SystemInfo.systemMemorySize < 1200)
            {
                videoQ = 1;
            }
            else if (SystemInfo.systemMemorySize < 2200)
            {
                videoQ = 2;
            }
            else
            {
                videoQ = QualitySettings.GetQualityLevel();
            }

            PlayerPrefs.SetInt("VideoQualityLevel", videoQ);
        }

            QualitySettings.SetQualityLevel(videoQ);
    }

    private void OnTwitterButtonClick(GameObject go)
    {
        _gameManager.TwitterManager.StartLogin();
    }

    private void OnFacebookLogoutClick(GameObject go)
    {
        // Does nothing when already logged out. Otherwise, it reverses the button swap that
        // LoginCallback makes.
        if (FB.IsLoggedIn)
        {
            FB.Logout();
            FacebookButton.SetActive(true);
            AddFriendsButton.SetActive(false);
            FeedButton.SetActive(false);
        }
    }

    void NewGameClicked(GameObject go)
    {
        // The prefab at ConfirmDialogPanelPrefabPath must carry a UiConfirmDialogPanel, because
        // the cast result is used right away. StartNewGame runs only when the dialog raises
        // OnConfirm.
        var panel = ShowPanel(ConfirmDialogPanelPrefabPath) as UiConfirmDialogPanel;
        panel.Init(new Dictionary<string, object>()
        {
            { "text", "ui-confirm_delete_progress" }
        });
        panel.TitleLabel.text = Localization.Get("ui-warning");
        panel.OnConfirm += StartNewGame;
    }

    void OptionsClicked(GameObject go)
    {
        ShowPanel(OptionsPanelPrefabPath);
        Hide();
    }

    void EarnMoneyClicked(GameObject go)
    {
        ShowPanel(EarnMoneyPanelPrefabPath);
        Hide();
    }

    private void OnShopClicked(GameObject go)
    {
        // Opens the shop as an overlay and leaves the menu in place. OnlyPurchase is set before
        // Init receives the GameManager.
        var prefab = Resources.Load<GameObject>("Prefabs/UI/IngameShopPanel");
        var shop = NGUITools.AddChild(UIRoot.list[0].gameObject, prefab).GetComponent<UiIngameShopView>();
        shop.OnlyPurchase = true;
        shop.Init(_gameManager);
    }

    void AboutClicked(GameObject go)
    {
        ShowPanel(AboutPanelPrefabPath);
        Hide();
    }

    void ExitClicked(GameObject go)
    {
        Application.Quit();
    }

    #region FB

    void FacebookClicked(GameObject go)
    {
        // Requests these permissions, and LoginCallback receives the outcome.
        FB.Login("public_profile,publish_actions,user_friends", LoginCallback);
    }

    private void LoginCallback(FBResult result)
    {
        // An error ends the callback with no change to the buttons and no reward.
        if (result.Error != null)
        {
            return;
        }
        if (FB.IsLoggedIn)
        {
            FacebookButton.SetActive(false);
            AddFriendsButton.SetActive(true);
            FeedButton.SetActive(true);
            ButtonGrid.Reposition();

            // The flag turns the 100-cap reward into a one-time payment: it is paid only while the
            // flag is 0. The analytics event below is logged on every successful login.
            if (PlayerPrefs.GetInt("facebook_connected", 0) == 0)
            {
                PlayerPrefs.SetInt("facebook_connected", 1);
                _gameManager.IapManager.AddCaps(100);
                FacebookButton.GetComponent<UiMenuButton>().RewardObject.SetActive(false);
            }

            _gameManager.Analytics.LogEvent("Connect to facebook", "Connect to facebook", FB.UserId);
        }
    }

    private void AddFriendsClicked(GameObject go)
    {
        FB.AppRequest(
            "I'm game in Lost World Survival, check it out!",
            null,
            null,
            null,
            null,
            50,
            string.Empty,
            "Play Lost World Survival with me",
            AddFriendsCallback
        );
    }


    /// <summary>
    /// Both the text and texture success paths set friend_added, pay the one-time 100 caps and log
    /// the event. An error or an empty result grants nothing.
    /// </summary>
    protected void AddFriendsCallback(FBResult result)
    {
        string txt = null;
        Texture2D tex = null;

        if (!string.IsNullOrEmpty(result.Error))
        {
            txt = "Error Response:\n" + result.Error;
        }
        else if (!string.IsNullOrEmpty(result.Text))
        {
            txt = "Success Response:\n" + result.Text;
            if (PlayerPrefs.GetInt("friend_added", 0) == 0)
            {
                PlayerPrefs.SetInt("friend_added", 1);
                _gameManager.IapManager.AddCaps(100);
                AddFriendsButton.GetComponent<UiMenuButton>().RewardObject.SetActive(false);
            }
            _gameManager.Analytics.LogEvent("Add friends", "Add friends", "Add friends");
        }
        else if (result.Texture != null)
        {
            tex = result.Texture;
            txt = "Success Response: texture\n";

            if (PlayerPrefs.GetInt("friend_added", 0) == 0)
            {
                PlayerPrefs.SetInt("friend_added", 1);
                _gameManager.IapManager.AddCaps(100);
                AddFriendsButton.GetComponent<UiMenuButton>().RewardObject.SetActive(false);
            }
            _gameManager.Analytics.LogEvent("Add friends", "Add friends", "Add friends");
        }
        else
        {
            txt = "Empty Response\n";
        }
    }

    private void ShareProgressClicked(GameObject go)
    {
        // The reward and the log entry follow the FB.Feed call directly and do not wait for any
        // result. They depend only on being logged in, while the shared flag keeps the caps to one
        // payment.
        if (FB.IsLoggedIn)
        {
            FB.Feed(
                FB.UserId,
                "https://play.google.com/store/apps/details?id=com.weldatro.lostworld",
                Localization.Get("I_survive_on_island")
            );
            if (PlayerPrefs.GetInt("shared", 0) == 0)
            {
                PlayerPrefs.SetInt("shared", 1);
                _gameManager.IapManager.AddCaps(100);
                FeedButton.GetComponent<UiMenuButton>().RewardObject.SetActive(false);
            }
            _gameManager.Analytics.LogEvent("Feed", "Feed", "Feed");
        }
    }
    #endregion


    #region AchievementsService
    void AchievementsClicked(GameObject go)
    {
        Achievements.ShowUI();
    }

    void LeaderboardClicked(GameObject go)
    {
        Achievements.ShowLeaderBoardUI();
    }
    #endregion

    #region GoogleCloudSave
    private void LoadFromCloudClicked(GameObject go)
    {
       // The load runs through the controller, and OnCloudGameLoaded receives whether it
       // succeeded.
       _gameManager.GooglePlayServicesController.LoadGame(OnCloudGameLoaded);
    }

    private void OnCloudGameLoaded(bool success)
    {
        // A failed load leaves the menu untouched.
        if (!success)
        {
            return;
        }

        PlayerPrefs.SetInt("LoadFromCloud", 1);
        var panels = UIRoot.list[0].GetComponentsInChildren<UiMenuPanel>();
        foreach (var panel in panels)
        {
            Destroy(panel.gameObject);
        }

        GameObject.FindWithTag("LoadingScreen").GetComponent<UIPanel>().enabled = true;

        // The controller's save data is turned into a string, decrypted, and parsed into a save
        // model whose LastIslandName picks the scene.
        var data = SaveLoadManager.GetString(_gameManager.GooglePlayServicesController.SaveData);
        var decript = AES.Decrypt(data, "");

        // This sets a parameter on the shared JSON instance, and nothing here resets it
        // afterwards.
        JSON.Instance.Parameters.EnableAnonymousTypes = true;
        var saveData = PlayerSaveItemModel.ParseJsonStringToSaveItemModel(decript);
        
        Application.LoadLevel(saveData.LastIslandName);
        Hide();
    }
    #endregion

    #region HubStart
    void ContinueGameClicked(GameObject go)
    {
        // Unlike StartNewGame, nothing is cleared first. It loads the island stored under
        // LastIsland, or SmallIsland when that key is absent.
        var panels = UIRoot.list[0].GetComponentsInChildren<UiMenuPanel>();
        foreach (var panel in panels)
        {
            Destroy(panel.gameObject);
        }
        GameObject.FindWithTag("LoadingScreen").GetComponent<UIPanel>().enabled = true;
        Application.LoadLevel(PlayerPrefs.GetString("LastIsland", "SmallIsland"));
        Hide();
    }
    #endregion

    void StartNewGame()
    {
        // Stored progress is cleared before the menu is torn down, and a new game always starts on
        // SmallIsland.
        Assets.Scripts.PlayerPrefbsManager.Clear();
        var panels = UIRoot.list[0].GetComponentsInChildren<UiMenuPanel>();
        foreach (var panel in panels)
        {
            Destroy(panel.gameObject);
        }
        GameObject.FindWithTag("LoadingScreen").GetComponent<UIPanel>().enabled = true;
        Application.LoadLevel("SmallIsland");
        Hide();
    }
}
