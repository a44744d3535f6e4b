// The scenes are not rebuilt: each is the few root objects that the scripts find by name or tag, laid from
// the views in Scenes/<scene>/ (the main menu) or Scenes/Island/ (every island).
using System;
using System.IO;
using System.Linq;
using Assets.Scripts.UI.MainMenuControllers;
using UnityEngine;

namespace Host
{
    public static class Scenes
    {
        public static void Lay(string scene)
        {
            var dir = Path.Combine(AppContext.BaseDirectory, "Scenes", scene == GameHost.MenuScene ? scene : "Island");
            foreach (var file in Directory.GetFiles(dir, "*.prefab.json").OrderBy(f => f, StringComparer.Ordinal))
            {
                Prefabs.Lay(file);
            }
            if (scene == GameHost.MenuScene)
            {
                UiMenuPanel.ShowPanel(UiMenuPanel.MainMenuPrefabPath);
            }
        }
    }
}
