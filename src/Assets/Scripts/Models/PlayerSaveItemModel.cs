/*
 * Builds a player save record from a JSON string: position, rotation, stats, crafting state,
 * constructions, inventory, pets, ground items, learned recipes, conditions and progress counters.
 * The static parser reads the text with fastJSON into a dictionary of untyped values. It passes
 * nested lists and objects to ObjectToOthersConvertor helpers, which produce the typed fields.
 * Scalar keys that may be absent fall back to defaults. LogoutTs, Position, Rotation, Stats,
 * CurrentCraft, ConstructionSquares and PlayerInventory are read without a presence check, so the
 * JSON must contain them.
 */
namespace Assets.Scripts.Models
{
    using System;
    using System.Collections.Generic;
    using Assets.Scripts.Models.MapConstructions;
    using fastJSON;

    /// <summary>
    /// Plain data holder; its public fields are filled only by ParseJsonStringToSaveItemModel in
    /// this class.
    /// </summary>
    public class PlayerSaveItemModel
    {
        public DateTime LogoutTs;
        public bool OnBed;
        public int BackpackType;
        public List<float> Position;
        public List<float> Rotation;
        public Dictionary<string, float> Stats;
        public Dictionary<string, float> CurrentCraft;
        public List<ConstructionSquare> ConstructionSquares;
        public InventorySaveModel PlayerInventory;
        public PetsSaveModel PetsModel;
        public List<GroundItemSaveModel> GroundItems;
        public List<ItemBaseSaveModel> LearnedRecipes;
        public Dictionary<string, bool> Conditions;

        /// <summary>
        /// Kept as text, not a DateTime; when the key is absent the parser stores
        /// DateTime.Now.ToString(), whose format follows the current culture.
        /// </summary>
        public string StartCraftTime;
        public string CurrentCraftItem;
        public string LastIslandName;
        public int CurrentCraftItemAmount;
        public float CurrentCycleTime;
        public int AmountDaysOnIslands;
        public int AmountHours;
        public int AmountKilledZombies;
        public int AmountFelledTrees;
        public int AmountRobbedIslands;
        public int AmountMadeSteps;
        public int DiaryPortal;
        public int DiaryHelicopter;
        public int PortalOpened;
        public bool SearchDeadMen;
        public int CloudSaveId;

        public static PlayerSaveItemModel ParseJsonStringToSaveItemModel(string jsString)
        {
            var newSaveItemModel = new PlayerSaveItemModel();

            // If the text parses to something other than a JSON object, dict is null and the first
            // ContainsKey call below throws a NullReferenceException.
            var dict = JSON.Instance.Parse(jsString) as Dictionary<string, object>;

            // An absent key yields false, but a present value must be a boxed bool or the cast
            // throws InvalidCastException.
            newSaveItemModel.OnBed = dict.ContainsKey("OnBed") && (bool)dict["OnBed"];
            // Convert.ToInt32 accepts whatever numeric type the parser boxed, so a stored long 2
            // becomes the int 2.
            newSaveItemModel.BackpackType = dict.ContainsKey("BackpackType")
                ? Convert.ToInt32(dict["BackpackType"]) : 0;
            // No presence check here: a missing key throws KeyNotFoundException, and
            // DateTime.Parse reads the text with the current culture's rules.
            newSaveItemModel.LogoutTs = DateTime.Parse(dict["LogoutTs"] as string);
            // The "as" cast turns a value that is not a JSON array into null before it reaches the
            // converter.
            newSaveItemModel.Position = ObjectToOthersConvertor.ListObjToFloats(dict["Position"] as List<object>);
            newSaveItemModel.Rotation = ObjectToOthersConvertor.ListObjToFloats(dict["Rotation"] as List<object>);
            newSaveItemModel.Stats = ObjectToOthersConvertor.DictObjToFloats(dict["Stats"] as Dictionary<string, object>);
            newSaveItemModel.CurrentCraft =
                ObjectToOthersConvertor.DictObjToFloats(dict["CurrentCraft"] as Dictionary<string, object>);
            newSaveItemModel.ConstructionSquares =
                ObjectToOthersConvertor.ListObjToConstructionSquares(dict["ConstructionSquares"] as List<object>);

            newSaveItemModel.PlayerInventory = ObjectToOthersConvertor.ObjToPlayerInventory(dict["PlayerInventory"]);
            // GroundItems, LearnedRecipes, Conditions and PetsModel are optional; an absent key
            // passes null to the converter instead of throwing.
            newSaveItemModel.GroundItems = ObjectToOthersConvertor.ObjToGroundItems(!dict.ContainsKey("GroundItems")
                ? null
                : dict["GroundItems"] as List<object>);

            newSaveItemModel.LearnedRecipes = ObjectToOthersConvertor.ListObjToListItemBase(
                !dict.ContainsKey("LearnedRecipes") ? null : dict["LearnedRecipes"] as List<object>);
            newSaveItemModel.Conditions = ObjectToOthersConvertor.DictObjToBool(
                !dict.ContainsKey("Conditions") ? null : dict["Conditions"] as Dictionary<string, object>);
            newSaveItemModel.PetsModel = ObjectToOthersConvertor.ObjToPetsModel(
                !dict.ContainsKey("PetsModel") ? null : dict["PetsModel"]);

            // Convert.ToString also turns a non-string stored value into text rather than failing.
            newSaveItemModel.StartCraftTime = !dict.ContainsKey("StartCraftTime") ? 
                DateTime.Now.ToString() : Convert.ToString(dict["StartCraftTime"]);
            // Absent item and island names become empty strings, not null.
            newSaveItemModel.CurrentCraftItem = !dict.ContainsKey("CurrentCraftItem") ?
                string.Empty : Convert.ToString(dict["CurrentCraftItem"]);
            newSaveItemModel.LastIslandName = !dict.ContainsKey("LastIslandName") ?
                string.Empty : Convert.ToString(dict["LastIslandName"]);
            newSaveItemModel.CurrentCraftItemAmount = !dict.ContainsKey("CurrentCraftItemAmount") ? 
                0 : Convert.ToInt32(dict["CurrentCraftItemAmount"]);
            // Convert.ToSingle narrows the parsed number to float, so a stored 12.5 becomes 12.5f.
            newSaveItemModel.CurrentCycleTime = !dict.ContainsKey("CurrentCycleTime") ?
                0 : Convert.ToSingle(dict["CurrentCycleTime"]);
            // Each progress counter defaults to 0 when its key is absent, so missing counters read
            // as zero.
            newSaveItemModel.AmountDaysOnIslands = !dict.ContainsKey("AmountDaysOnIslands") ?
                0 : Convert.ToInt32(dict["AmountDaysOnIslands"]);
            newSaveItemModel.AmountHours = !dict.ContainsKey("AmountHours") ?
                0 : Convert.ToInt32(dict["AmountHours"]);
            newSaveItemModel.AmountKilledZombies = !dict.ContainsKey("AmountKilledZombies") ?
                0 : Convert.ToInt32(dict["AmountKilledZombies"]);
            newSaveItemModel.AmountFelledTrees = !dict.ContainsKey("AmountFelledTrees") ?
                0 : Convert.ToInt32(dict["AmountFelledTrees"]);
            newSaveItemModel.AmountRobbedIslands = !dict.ContainsKey("AmountRobbedIslands") ?
                0 : Convert.ToInt32(dict["AmountRobbedIslands"]);
            newSaveItemModel.AmountMadeSteps = !dict.ContainsKey("AmountMadeSteps") ?
                0 : Convert.ToInt32(dict["AmountMadeSteps"]);
            newSaveItemModel.DiaryPortal = !dict.ContainsKey("DiaryPortal") ?
                0 : Convert.ToInt32(dict["DiaryPortal"]);
            newSaveItemModel.DiaryHelicopter = !dict.ContainsKey("DiaryHelicopter") ?
                0 : Convert.ToInt32(dict["DiaryHelicopter"]);
            newSaveItemModel.PortalOpened = !dict.ContainsKey("PortalOpened") ?
                0 : Convert.ToInt32(dict["PortalOpened"]);
            // An absent CloudSaveId leaves the field at 0.
            newSaveItemModel.CloudSaveId = !dict.ContainsKey("CloudSaveId") ?
                0 : Convert.ToInt32(dict["CloudSaveId"]);

            // Read like OnBed: absent means false, and a present non-bool value throws on the
            // cast.
            newSaveItemModel.SearchDeadMen = dict.ContainsKey("SearchDeadMen") && (bool)dict["SearchDeadMen"];

            return newSaveItemModel;
        }
    }
}
