/*
 * Static Resources-relative prefab paths: four UI prefab paths as fields, and a dictionary that
 * maps mine-resource names to prefab paths, for use with Resources.Load.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Controllers
{
	public class GameResourcesPaths
	{
		public static string MainHudPrefab = "Prefabs/UI/PlayerMainHUD";
		public static string InventoryPanelPrefab = "Prefabs/UI/InventoryPanel";
		public static string InventoryBoxPanelPrefab = "Prefabs/UI/InventoryBoxPanel";
		public static string EquipmentPanelPrefab = "Prefabs/UI/EquipmentPanel";

		public static Dictionary<string, string> Paths = new Dictionary<string, string>
		{
			
			{ "ResourceWoods", "Prefabs/MineResources/ResourceWoods" },
			{ "ResourceRock", "Prefabs/MineResources/ResourceRock" },
			{ "ResourceSandRock", "Prefabs/MineResources/ResourceSandRock" }
		};

	}
}
