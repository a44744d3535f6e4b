/*
 * Runs the main menu from boot as a player does. Run feeds typed commands and returns the screen
 * lines, while Game.Screen and Game.Find read the current state between runs. Each test seeds
 * PlayerPrefs or a service where needed and drives one menu job. It then checks the loaded scene,
 * the stored prefs, the caps balance or the Logged lines from service calls. Where a test calls
 * StartGame between writing and reading, what shows afterwards must have been kept.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Assets.Scripts.Controllers;
using Assets.Scripts.Models;
using Assets.Scripts.WorkWithFiles;
using Host;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests
{
    // The main menu's jobs, run from the start with typed lines as a player does.
    public class MenuJobsTests : HostTest
    {
        /// <summary>
        /// FindObjectOfType runs on every access, so after a scene load it returns the manager
        /// present at that moment.
        /// </summary>
        private static GameManager GameManager => Object.FindObjectOfType<GameManager>();

        [Fact]
        public void BootShowsTheMainMenuButtons()
        {
            var screen = Game.Screen();
            Assert.Contains("NewGameButton/Label: New game", screen);
            Assert.Contains("ContinueGameButton/Label: Continue", screen);
            Assert.Contains("ExitButton/Label: Exit", screen);
            // With no stored choice the language starts as English, and the stored quality level
            // matches the one in effect.
            Assert.Equal("English", Localization.language);
            Assert.Equal(QualitySettings.GetQualityLevel(), PlayerPrefs.GetInt("VideoQualityLevel"));
        }

        [Fact]
        public void NewGameAfterTheWarningClearsTheProgressAndLoadsSmallIsland()
        {
            PlayerPrefs.SetString("Save01", "old progress");
            PlayerPrefs.SetString("LastIsland", "NorthIsland");
            PlayerPrefs.SetFloat("SoundVolume", 0.5f);

            // The first click only raises the warning; the scene stays the menu until Yes is
            // clicked.
            Assert.Contains("ConfirmDialogPanel/WarningText: Start a new game? Your progress will be lost.", Run("click NewGameButton"));
            Assert.Equal(GameHost.MenuScene, Application.loadedLevelName);
            Run("click YesButton");

            Assert.Equal("SmallIsland", Application.loadedLevelName);
            // The save and the last island are wiped and FirstRun is set to 1, while the sound
            // volume, a setting, survives.
            Assert.False(PlayerPrefs.HasKey("Save01"));
            Assert.False(PlayerPrefs.HasKey("LastIsland"));
            Assert.Equal(1, PlayerPrefs.GetInt("FirstRun"));
            Assert.Equal(0.5f, PlayerPrefs.GetFloat("SoundVolume"));
        }

        [Fact]
        public void ContinueLoadsTheLastIslandWithItsProgress()
        {
            PlayerPrefs.SetString("Save01", "progress");
            PlayerPrefs.SetString("LastIsland", "NorthIsland");

            Run("click ContinueGameButton");

            // The scene comes from the LastIsland pref, Save01 is left as it was, and the loading
            // screen's panel is switched on.
            Assert.Equal("NorthIsland", Application.loadedLevelName);
            Assert.Equal("progress", PlayerPrefs.GetString("Save01"));
            Assert.True(GameObject.FindWithTag("LoadingScreen").GetComponent<UIPanel>().enabled);
        }

        [Fact]
        public void OptionsAreSavedToThePrefsAndReadBackWhenTheyOpenAgain()
        {
            PlayerPrefs.SetInt("VideoQualityLevel", 3);
            PlayerPrefs.SetInt("PlayerSaveId", 4242);
            Run("click OptionsButton", "wait 0.1");
            // The stored quality of 3 shows as "3 / 5" when the options open.
            Assert.Contains("SettingsScrollBar/AmountLabel: 3 / 5", Game.Screen());

            // Each LowerButton click steps its bar down once, and the number after # picks the bar
            // on the page. Quality goes from 3 to 2, and the 0–1 settings drop by 0.01 from 1, so
            // one click gives 0.99 and the two clicks on the second audio bar give 0.98.
            Run("click SettingsScrollBar#1/LowerButton", "click SettingsScrollBar#2/LowerButton",
                "click AudioCatButton", "click SettingsScrollBar#1/LowerButton",
                "click SettingsScrollBar#2/LowerButton", "click SettingsScrollBar#2/LowerButton",
                "click ControlsCatButton", "click SettingsScrollBar/LowerButton", "click OtherCatButton");
            // Clicking the zombie row clears its check box, and SaveButton then writes the pages
            // to the prefs; the Other page shows the stored PlayerSaveId.
            var other = Run("click ZombieHunterObject", "click SaveButton");
            Assert.Contains("OtherOptGrid/UserSaveIdLabel: ID: 4242", other);
            Assert.Contains("NewGameButton/Label: New game", Run("click BackButton"));

            // The quality level is both stored and applied.
            Assert.Equal(2, PlayerPrefs.GetInt("VideoQualityLevel"));
            Assert.Equal(2, QualitySettings.GetQualityLevel());
            Assert.Equal(0.99f, PlayerPrefs.GetFloat("DrawDistance"), 3);
            Assert.Equal(0.99f, PlayerPrefs.GetFloat("MusicVolume"), 3);
            Assert.Equal(0.98f, PlayerPrefs.GetFloat("SoundVolume"), 3);
            Assert.Equal(0.99f, PlayerPrefs.GetFloat("ControlSensivity"), 3);
            // The cleared zombie option is stored as 0.
            Assert.Equal(0, PlayerPrefs.GetInt("SpawnNightHubterZombies"));

            var video = Run("click OptionsButton", "wait 0.1");
            // When the options reopen, the bars read their values back from the prefs, so 0.99
            // shows as 99 / 100.
            Assert.Contains("SettingsScrollBar/AmountLabel: 2 / 5", video);
            Assert.Contains("SettingsScrollBar/AmountLabel: 99 / 100", video);
            var audio = Run("click AudioCatButton", "wait 0.1");
            Assert.Contains("SettingsScrollBar/AmountLabel: 98 / 100", audio);
            Run("click OtherCatButton");
            // A disabled check sprite means the box is unchecked.
            Assert.False(Game.Find("ZombieHunterObject/CheckBox").GetComponent<UISprite>().enabled);

            Run("click LoadFromServerButton");
            // Loading from the server opens SmallIsland and leaves LoadFromServer set to 1.
            Assert.Equal("SmallIsland", Application.loadedLevelName);
            Assert.Equal(1, PlayerPrefs.GetInt("LoadFromServer"));
        }

        [Fact]
        public void LanguageButtonRelabelsTheMenuKeepsTheChoiceAndCyclesBack()
        {
            // The first click moves from English to Russian.
            Assert.Contains("NewGameButton/Label: Новая игра", Run("click LanguageButton"));

            // After StartGame the menu is still in Russian, so the choice was read back from
            // storage.
            StartGame();
            Assert.Contains("NewGameButton/Label: Новая игра", Game.Screen());
            Assert.Equal("Flag_Russia", Game.Find("LanguageButton").GetComponent<UISprite>().spriteName);
            Assert.Contains("NewGameButton/Label: Nuova partita", Run("click LanguageButton"));
            Assert.Equal("Flag_Italy", Game.Find("LanguageButton").GetComponent<UISprite>().spriteName);

            // Each language's About text, then on to the next: German, French, Spanish, Turkish and back to English.
            var abouts = new[] { "Un gioco di", "Ein Überlebensspiel:", "Un jeu de survie", "Un juego de", "Bir hayatta kalma" };
            var newGames = new[] { "Neues Spiel", "Nouvelle partie", "Nueva partida", "Yeni oyun", "New game" };
            // Each pass checks the About text of the current language, then goes Back and on to
            // the next language. The first pass checks the Italian text and then the German label,
            // and the last checks the Turkish text and then English again.
            for (var i = 0; i < newGames.Length; i++)
            {
                Assert.Contains(Run("click AboutButton"), l => l.StartsWith("AboutPanel/AboutText: " + abouts[i]));
                Assert.Contains("NewGameButton/Label: " + newGames[i], Run("click BackButton", "click LanguageButton"));
            }
            // Ending on English stores that choice in the prefs.
            Assert.Equal("English", PlayerPrefs.GetString("Language"));
        }

        [Fact]
        public void AboutAndTheWarningDialogsOpenAndGoBack()
        {
            var about = Run("click AboutButton");
            Assert.Contains("AboutPanel/AboutText: A survival game: gather, craft, build and stay alive on the island.", about);
            // While About is open, the menu buttons are gone from the screen.
            Assert.DoesNotContain("NewGameButton/Label: New game", about);
            Assert.Contains("NewGameButton/Label: New game", Run("click BackButton"));

            Assert.Contains("ConfirmDialogPanel/TitleLabel: Warning", Run("click NewGameButton"));
            // The dialog's own Back closes the warning without starting a game and leaves the menu
            // scene loaded.
            var back = Run("click ConfirmDialogPanel/BackButton");
            Assert.DoesNotContain("ConfirmDialogPanel/TitleLabel: Warning", back);
            Assert.Contains("NewGameButton/Label: New game", back);
            Assert.Equal(GameHost.MenuScene, Application.loadedLevelName);
        }

        [Fact]
        public void ShopFromTheMenuSellsOnlyCapsPacksAndUnpaidOnesGiveNothing()
        {
            var shop = Run("click EarnMoneyButton");
            Assert.Contains("DollarsItem500/NameLabel: +300", shop);
            Assert.Contains("DollarsItem100000/NameLabel: +100000", shop);
            Assert.Contains("IngameShopPanel/CurrentBalance: 0", shop);
            // No Main category appears, so from the menu the shop lists only caps packs.
            Assert.DoesNotContain("MainCategory/Label: Main", shop);

            shop = Run("click DollarsItem12000/BuyButton");
            // The declined payment is logged with its product id, and the balance stays 0 both in
            // storage and on the panel.
            Assert.Contains("Purchase failed: buy_4, PaymentDeclined", Logged);
            Assert.Equal(0, PlayerCaps.GetCaps());
            Assert.Contains("IngameShopPanel/CurrentBalance: 0", shop);
            // Closing the shop removes its balance line from the screen.
            Assert.DoesNotContain("IngameShopPanel/CurrentBalance: 0", Run("click CloseButton"));
        }

        [Fact]
        public void ProgressReportedInPlayIsKeptAndShownFromTheMenu()
        {
            // The progress is reported before StartGame, so what the buttons report afterwards
            // must have been kept.
            Achievements.IncrementLumberjack(3);
            Achievements.ChangeAmountFelledTrees(12);

            StartGame();
            Run("click AchievementsButton", "click LeaderboardButton");
            // The buttons' service calls log the achievement with its 3 steps and the leaderboard
            // with 12 felled trees.
            Assert.Contains("Achievement YOUR_LUMBERJACK_ACHIEVEMENT_ID: 3 steps, 0%", Logged);
            Assert.Contains("Leaderboard YOUR_AMOUNT_FELLED_TREES_LEADERBOARD_ID: 12", Logged);
        }

        [Fact]
        public void FacebookLogInInviteAndShareEachPayOnce()
        {
            // Logging out first makes the next click a fresh log-in, which pays 100 caps.
            Run("click FacebookLogoutButton");
            var screen = Run("click FacebookButton");
            Assert.Equal(100, PlayerCaps.GetCaps());
            Assert.Contains("AddFriendsButton/Label: Invite friends", screen);
            Run("click AddFriendsButton", "click FeedButton");
            // Inviting and sharing together raise the balance from 100 to 300.
            Assert.Equal(300, PlayerCaps.GetCaps());

            // A second round of log-in, invite and share pays nothing more and shows no reward
            // label.
            screen = Run("click FacebookLogoutButton", "click FacebookButton", "click AddFriendsButton", "click FeedButton");
            Assert.Equal(300, PlayerCaps.GetCaps());
            Assert.DoesNotContain("Reward/RewardLabel: +100", screen);
        }

        [Fact]
        public void TwitterButtonSignsIn()
        {
            Assert.False(GameManager.TwitterManager.IsLoggedIn);
            Run("click TwitterButton");
            // One click changes the sign-in state from false to true.
            Assert.True(GameManager.TwitterManager.IsLoggedIn);
        }

        [Fact]
        public void LoadFromTheCloudLoadsTheSavedIsland()
        {
            // A minimal save with empty stats, craft, constructions and inventory; its
            // LastIslandName is the island expected to load.
            var save = new PlayerSaveItemModel
            {
                LogoutTs = DateTime.Now,
                Position = new List<float> { 1, 2, 3 },
                Rotation = new List<float> { 0, 0, 0 },
                Stats = new Dictionary<string, float>(),
                CurrentCraft = new Dictionary<string, float>(),
                ConstructionSquares = new List<Assets.Scripts.Models.MapConstructions.ConstructionSquare>(),
                PlayerInventory = new InventorySaveModel(),
                LastIslandName = "NorthIsland"
            };
            fastJSON.JSON.Instance.Parameters.EnableAnonymousTypes = true;
            // The save is serialised with fastJSON on the shared instance whose parameters were
            // just changed, then encrypted with AES and turned into bytes for the cloud
            // controller.
            var data = SaveLoadManager.GetBytes(AES.Encrypt(fastJSON.JSON.Instance.ToJSON(save), ""));
            GameManager.GooglePlayServicesController.SaveGame(data);

            StartGame();
            Run("click FromCloudButton");
            // Loading from the cloud opens the save's island, sets LoadFromCloud to 1 and keeps
            // the same bytes as SaveData.
            Assert.Equal("NorthIsland", Application.loadedLevelName);
            Assert.Equal(1, PlayerPrefs.GetInt("LoadFromCloud"));
            Assert.Equal(data, GameManager.GooglePlayServicesController.SaveData);
        }

        [Fact]
        public void ExitStopsTheGame()
        {
            Run("click ExitButton");
            Assert.True(Game.Finished);
            // Exiting finishes the game, and the prefs are written to prefs.json in the data
            // folder.
            Assert.True(File.Exists(Path.Combine(DataDir, "prefs.json")));
        }
    }
}
