/*
 * Hideable in-game options menu whose buttons save locally or to the cloud, open the shop, help
 * and chests panels, respawn the player or quit to the main menu. Show hides both save buttons
 * while the AnotherPlayerIslands preference is 1. Quitting destroys every UIView under the first
 * UI root, the main HUD and the DontDestroyObject holder, then loads MainMenuScene.
 */
using UnityEngine;
using Assets.Scripts.Controllers;
using Assets.Scripts.Models;

namespace Assets.Scripts.UI.Menu
{
    public class UiIngameOptionsView : UIView
    {
        public GameObject CloseWindowButton;
        public GameObject SaveButton;
        public GameObject SaveCloudButton;
        public GameObject ShopButton;
        public GameObject RespawnButton;
        public GameObject ExitButton;
        public GameObject ChestsButton;
        public GameObject HelpButton;

        public override void Init(GameManager gameManager)
        {
            base.Init(gameManager);
            Hideable = true;
            UIEventListener.Get(SaveButton).onClick += OnSaveClicked;
            UIEventListener.Get(SaveCloudButton).onClick += OnSaveCloudClicked;
            UIEventListener.Get(ShopButton).onClick += OnShopClicked;
            UIEventListener.Get(RespawnButton).onClick += OnRespawnClicked;
            UIEventListener.Get(ExitButton).onClick += OnExitClicked;
            UIEventListener.Get(CloseWindowButton).onClick += OnCloseClicked;
            UIEventListener.Get(ChestsButton).onClick += OpenChestsPanel;
            UIEventListener.Get(HelpButton).onClick += OnHelpClicked;
        }

        public override bool Show()
        {
            // Only the exact value 1 hides the buttons; 0 or a missing key leaves saving
            // available.
            bool anotherPlayerIsilands = PlayerPrefs.GetInt("AnotherPlayerIslands", 0) == 1;
            SaveButton.SetActive(!anotherPlayerIsilands);
            SaveCloudButton.SetActive(!anotherPlayerIsilands);
            return base.Show();
        }

        private void OnSaveClicked(GameObject go)
        {
            // True only when more than two days are stored, for example 3 or more; 0, 1 or 2 pass
            // false as the second argument.
            var goodQuality = PlayerPrefs.GetInt("AmountDaysOnIslands", 0) > 2;
            GameManager.SaveProgress(false, goodQuality);
            GameManager.Player.MainHud.InfoLog.ShowText("Game saved", -1, InfoLogTextColor.Green);
            Hide();
        }

        private void OnSaveCloudClicked(GameObject go)
        {
            GameManager.SaveProgressToCloud();
            Hide();
        }

        private void OnShopClicked(GameObject go)
        {
            var prefab = Resources.Load<GameObject>("Prefabs/UI/IngameShopPanel");
            // The shop is added straight under the first UI root rather than through
            // DisplayManager, and this menu is not hidden.
            NGUITools.AddChild(UIRoot.list[0].gameObject, prefab).GetComponent<UiIngameShopView>().Init(GameManager);
        }

        private void OnHelpClicked(GameObject go)
        {
            var prefab = Resources.Load<GameObject>("Prefabs/UI/HelperScreenPanel");
            var view = GameManager.DisplayManager.ShowView(prefab, null);
            view.Init(GameManager);
        }

        private void OnRespawnClicked(GameObject go)
        {
            GameManager.Player.Respawn();
            Hide();
        }

        private void OnExitClicked(GameObject go)
        {
            // Passing true also collects inactive views, so hidden panels are destroyed too before
            // the scene change.
            var views = UIRoot.list[0].GetComponentsInChildren<UIView>(true);
            foreach (var view in views)
            {
                Destroy(view.gameObject);
            }

            if (GameManager.Player.MainHud != null)
            {
                Destroy(GameManager.Player.MainHud.gameObject);
            }

            var manager = FindObjectOfType<DontDestroyObject>();
            Destroy(manager.gameObject);
            Application.LoadLevel("MainMenuScene");
        }

        public void OpenChestsPanel(GameObject go)
        {
            var prefab = Resources.Load<GameObject>("Prefabs/UI/ChestsPanel");
            var view = GameManager.DisplayManager.ShowView(prefab, null);
            view.Init(GameManager);
            // This menu hides once the chests panel is shown, whereas the help panel leaves it
            // open.
            Hide();
        }

        public void OnAchievementsClicked(GameObject go)
        {
            Achievements.ShowUI();
        }

        private void OnCloseClicked(GameObject go)
        {
            Hide();
        }
    }
}
