/*
 * Death screen whose one button reloads the last played island. It clears the game's submanagers
 * and destroys every active UIView under the first UI root and the main HUD. It then loads the
 * scene stored under LastIsland, or SmallIsland if none is stored, and destroys itself.
 */
using UnityEngine;
using Assets.Scripts.Controllers;
using Assets.Scripts.UI;


namespace Assets.Scripts.UI.Menu
{
    public class UiDeadView : UIView
    {
        public GameObject LoadLastSaveButton;

        public override void Init(GameManager gameManager)
        {
            base.Init(gameManager);
            UIEventListener.Get(LoadLastSaveButton).onClick += OnLoadClicked;
        }

        private void OnLoadClicked(GameObject go)
        {
            GameManager.ClearAllSubmanagers();
            var views = UIRoot.list[0].GetComponentsInChildren<UIView>();
            foreach (var view in views)
            {
                Destroy(view.gameObject);
            }

            if (GameManager.Player.MainHud != null)
            {
                Destroy(GameManager.Player.MainHud.gameObject);
            }

            // Resetting this to 0 makes the options menu show its save buttons again.
            PlayerPrefs.SetInt("AnotherPlayerIslands", 0);
            Application.LoadLevel(PlayerPrefs.GetString("LastIsland", "SmallIsland"));
            CloseWindow(null);
        }
        private void CloseWindow(GameObject go)
        {
            Destroy(gameObject);
        }
    }
}
