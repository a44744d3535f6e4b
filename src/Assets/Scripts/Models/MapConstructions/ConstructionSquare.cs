/*
 * Data record of a foundation's grid cell, island, item and per-stage contents, used for saving
 * and for network messages. PrepareToSave rebuilds StagesList from the live stage controllers. It
 * makes one dictionary per stage, keyed by the six slot names; each value is the placed part's
 * item id, or an empty string when the slot is empty. A destroyed square refuses to be saved.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Models.MapConstructions
{
    public class ConstructionSquare
    {
        /// <summary>
        /// Keys for the six slots in each saved stage dictionary.
        /// </summary>
        public static string Lwall = "L_Wall";
        public static string Rwall = "R_Wall";
        public static string Dwall = "D_Wall";
        public static string Uwall = "U_Wall";
        public static string Ceil = "Ceil";
        public static string Stairs = "Stairs";

        public int PosX { get; private set; }
        public int PosZ { get; private set; }

        public string IslandName { get; set; }

        public string ItemName { get; set; }

        public float Height;

        /// <summary>
        /// Rebuilt on every PrepareToSave. Entries follow the order of the foundation's
        /// StagesControllers, so index i describes stage i.
        /// </summary>
        public List<Dictionary<string, string>> StagesList;

        public bool IsDestroyed { get; private set; }

        public void SetPosition(int posX, int posZ)
        {
            PosX = posX;
            PosZ = posZ;
        }

        /// <summary>
        /// Returns false and leaves StagesList untouched once the square is destroyed. Otherwise it
        /// returns true after refreshing the list.
        /// </summary>
        public bool PrepareToSave(ConstructionFoundationController foundationController)
        {
            if (IsDestroyed) return false;

            StagesList = new List<Dictionary<string, string>>();
            foreach (var stageController in foundationController.StagesControllers)
            {
                var templateStage = GetStageTemplate();
                if (stageController.UWall != null)
                    templateStage[Uwall] = stageController.UWall.GetComponent<ConstructionPartMarker>().ConstructionItemId;
                if (stageController.DWall != null)
                    templateStage[Dwall] = stageController.DWall.GetComponent<ConstructionPartMarker>().ConstructionItemId;
                if (stageController.RWall != null)
                    templateStage[Rwall] = stageController.RWall.GetComponent<ConstructionPartMarker>().ConstructionItemId;
                if (stageController.LWall != null)
                    templateStage[Lwall] = stageController.LWall.GetComponent<ConstructionPartMarker>().ConstructionItemId;
                if (stageController.Ceiling != null)
                    templateStage[Ceil] = stageController.Ceiling.GetComponent<ConstructionPartMarker>().ConstructionItemId;
                if (stageController.Stairs != null)
                    templateStage[Stairs] = stageController.Stairs.GetComponent<ConstructionPartMarker>().ConstructionItemId;

                StagesList.Add(templateStage);
            }

            return true;
        }

        /// <summary>
        /// Every key is always present, so readers can index any slot without first checking that
        /// it exists.
        /// </summary>
        public static Dictionary<string, string> GetStageTemplate()
        {
            var templateStage = new Dictionary<string, string>();
            templateStage[Lwall] = string.Empty;
            templateStage[Rwall] = string.Empty;
            templateStage[Dwall] = string.Empty;
            templateStage[Uwall] = string.Empty;
            templateStage[Ceil] = string.Empty;
            templateStage[Stairs] = string.Empty;

            return templateStage;
        }

        /// <summary>
        /// Has the same effect as Destroy: both only set IsDestroyed.
        /// </summary>
        public void ClearDestroy()
        {
            IsDestroyed = true;
        }

        public void Destroy()
        {
            IsDestroyed = true;
        }
    }
}
