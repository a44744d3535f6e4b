/*
 * Base type for menu screens. ShowPanel loads a prefab from Resources by path, makes an instance
 * of it under the first UIRoot and returns that instance's UiMenuPanel component. Subclasses
 * override Init to read optional parameters. The default Hide destroys the panel's GameObject.
 * Moving between screens follows one pattern: show the next panel, then hide the current one.
 */
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Assets.Scripts.UI.MainMenuControllers
{
    public class UiMenuPanel : MonoBehaviour
    {
        public static string MainMenuPrefabPath = "Prefabs/UI/MainMenu/MainMenuPanel";
        public static string MultiplayerPanelPrefabPath = "Prefabs/UI/MainMenu/MultiplayerPanel";
        public static string OptionsPanelPrefabPath = "Prefabs/UI/MainMenu/OptionsPanel";
        public static string LoadingScreenPrefabPath = "Prefabs/UI/MainMenu/LoadingScreen";
        public static string EarnMoneyPanelPrefabPath = "Prefabs/UI/MainMenu/EarnMoneyPanel";
        public static string AboutPanelPrefabPath = "Prefabs/UI/MainMenu/AboutPanel";
        public static string WarningDialogPanelPrefabPath = "Prefabs/UI/MainMenu/WarningDialogPanel";
        public static string ConfirmDialogPanelPrefabPath = "Prefabs/UI/MainMenu/ConfirmDialogPanel";
        public static string SettingsScrollBarPrefabPath = "Prefabs/UI/MainMenu/SettingsScrollBar";

        public static UiMenuPanel ShowPanel(string panelPath)
        {
            var prefab = Resources.Load<GameObject>(panelPath);
            // GetComponent returns null when the prefab root has no UiMenuPanel, so every path
            // passed here must point to a prefab that carries one.
            return NGUITools.AddChild(UIRoot.list[0].gameObject, prefab).GetComponent<UiMenuPanel>();
        }

        public virtual void Init(Dictionary<string, object> param = null)
        {
            
        }

        public virtual void Hide()
        {
            Object.Destroy(gameObject);
        }
    }
}
