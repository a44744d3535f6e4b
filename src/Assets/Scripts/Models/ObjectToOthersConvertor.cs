/*
 * Turns the untyped values a JSON parser returns into typed save models. Each public method takes
 * one raw value and walks into nested dictionaries through a key lookup that yields null for
 * absent keys. Scalars go through Convert, so a long 5, a double 5.0 and a string "5" all read as
 * the same int or float. Absent keys fall back to 0, null or an empty collection. A present value
 * that Convert cannot handle, such as a non-numeric string, still throws. The class has no fields,
 * so calls can come in any order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Models.MapConstructions;

namespace Assets.Scripts.Models
{
    /// <summary>
    /// Turns what the JSON parser gives back (Dictionary&lt;string, object&gt;, List&lt;object&gt;,
    /// long, double, string, bool) into the save models. An absent list or dictionary becomes an
    /// empty one, absent pets stay null.
    /// </summary>
    public static class ObjectToOthersConvertor
    {
        public static List<float> ListObjToFloats(List<object> list)
        {
            // Convert.ToSingle narrows each element, so a long 3 becomes 3f and a double 0.1
            // becomes the nearest float; one unconvertible element fails the whole list.
            return list == null ? new List<float>() : list.Select(Convert.ToSingle).ToList();
        }

        public static Dictionary<string, float> DictObjToFloats(Dictionary<string, object> dict)
        {
            return dict == null ? new Dictionary<string, float>() : dict.ToDictionary(p => p.Key, p => Convert.ToSingle(p.Value));
        }

        public static Dictionary<string, bool> DictObjToBool(Dictionary<string, object> dict)
        {
            // Convert.ToBoolean accepts a bool, a number (0 is false, anything else true) or the
            // strings "True" and "False" in any case.
            return dict == null ? new Dictionary<string, bool>() : dict.ToDictionary(p => p.Key, p => Convert.ToBoolean(p.Value));
        }

        public static List<ConstructionSquare> ListObjToConstructionSquares(List<object> list)
        {
            // Dicts skips elements that are not dictionaries, so the result can hold fewer squares
            // than the input list.
            return Dicts(list).Select(dict =>
            {
                var square = new ConstructionSquare();
                // Int rounds a double to the nearest int with ties to even, so PosX 2.5 gives 2
                // and 3.5 gives 4; a missing key gives 0.
                square.SetPosition(Int(dict, "PosX"), Int(dict, "PosZ"));
                square.Height = Float(dict, "Height");
                square.IslandName = Str(dict, "IslandName");
                square.ItemName = Str(dict, "ItemName");
                // Each stage dictionary becomes a string-to-string map; a missing StagesList gives
                // an empty list.
                square.StagesList = Dicts(Get(dict, "StagesList") as List<object>).Select(Strings).ToList();
                return square;
            }).ToList();
        }

        public static InventorySaveModel ObjToPlayerInventory(object obj)
        {
            // A null or non-dictionary input becomes an empty dictionary, so every slot map below
            // comes back empty and the model itself is never null.
            var dict = obj as Dictionary<string, object> ?? new Dictionary<string, object>();
            // Names, amounts and durabilities are separate maps for each slot group, tied together
            // only by sharing the same slot key.
            return new InventorySaveModel
            {
                ItemsInSlots = Strings(Get(dict, "ItemsInSlots") as Dictionary<string, object>),
                ItemsAmountInSlots = Ints(Get(dict, "ItemsAmountInSlots") as Dictionary<string, object>),
                ItemsCurrentDurabilityInSlots = Ints(Get(dict, "ItemsCurrentDurabilityInSlots") as Dictionary<string, object>),
                ItemsInQuickSlots = Strings(Get(dict, "ItemsInQuickSlots") as Dictionary<string, object>),
                ItemsAmountInQuickSlots = Ints(Get(dict, "ItemsAmountInQuickSlots") as Dictionary<string, object>),
                ItemsCurrentDurabilityInQuickSlots = Ints(Get(dict, "ItemsCurrentDurabilityInQuickSlots") as Dictionary<string, object>),
                ItemsInEquipSlots = Strings(Get(dict, "ItemsInEquipSlots") as Dictionary<string, object>),
                ItemsAmountInEquipSlots = Ints(Get(dict, "ItemsAmountInEquipSlots") as Dictionary<string, object>),
                ItemsCurrentDurabilityInEquipSlots = Ints(Get(dict, "ItemsCurrentDurabilityInEquipSlots") as Dictionary<string, object>)
            };
        }

        public static List<GroundItemSaveModel> ObjToGroundItems(List<object> list)
        {
            // IsActive is true only for a stored bool true; a missing key or a number such as 1
            // gives false. InventoryList stays null when its key is absent.
            return Dicts(list).Select(dict => new GroundItemSaveModel
            {
                ItemName = Str(dict, "ItemName"),
                CurrentHp = Float(dict, "CurrentHp"),
                IsActive = Get(dict, "IsActive") is bool && (bool)dict["IsActive"],
                IslandName = Str(dict, "IslandName"),
                PosX = Float(dict, "PosX"),
                PosY = Float(dict, "PosY"),
                PosZ = Float(dict, "PosZ"),
                Pitch = Float(dict, "Pitch"),
                Roll = Float(dict, "Roll"),
                Yaw = Float(dict, "Yaw"),
                InventoryList = ObjToInventoryList(Get(dict, "InventoryList") as Dictionary<string, object>)
            }).ToList();
        }

        public static List<ItemBaseSaveModel> ListObjToListItemBase(List<object> list)
        {
            // Only ItemName is read; any other keys on each entry are ignored.
            return Dicts(list).Select(dict => new ItemBaseSaveModel { ItemName = Str(dict, "ItemName") }).ToList();
        }

        public static PetsSaveModel ObjToPetsModel(object obj)
        {
            // A missing or malformed pets object yields null rather than an empty model, unlike
            // ObjToPlayerInventory.
            var dict = obj as Dictionary<string, object>;
            if (dict == null)
            {
                return null;
            }
            // Unlocked, like IsActive, needs an actual bool true, and a missing Position becomes
            // an empty list.
            return new PetsSaveModel
            {
                Unlocked = Get(dict, "Unlocked") is bool && (bool)dict["Unlocked"],
                Position = ListObjToFloats(Get(dict, "Position") as List<object>)
            };
        }

        /// <summary>
        /// Expects a dictionary whose "InventoryList" is a list of inventories, each holding an
        /// "Items" list and a "SlotAmount".
        /// </summary>
        private static InventoryBaseListSaveModel ObjToInventoryList(Dictionary<string, object> dict)
        {
            if (dict == null)
            {
                return null;
            }
            var model = new InventoryBaseListSaveModel();
            foreach (var inventory in Dicts(Get(dict, "InventoryList") as List<object>))
            {
                // Non-dictionary items become null entries instead of being dropped, so each list
                // keeps one entry per stored element and positions stay aligned with the source.
                var items = (Get(inventory, "Items") as List<object> ?? new List<object>()).Select(o =>
                {
                    var item = o as Dictionary<string, object>;
                    return item == null ? null : new ItemHolderSaveModel
                    {
                        ItemName = Str(item, "ItemName"),
                        Amount = Int(item, "Amount"),
                        CurrentDurability = Int(item, "CurrentDurability")
                    };
                });
                // ToList runs the deferred Select here, once per inventory; a missing SlotAmount
                // reads as 0.
                model.InventoryList.Add(new InventoryBaseSaveModel { Items = items.ToList(), SlotAmount = Int(inventory, "SlotAmount") });
            }
            return model;
        }

        private static IEnumerable<Dictionary<string, object>> Dicts(List<object> list)
        {
            // OfType drops null elements as well as any element that is not a string-keyed
            // dictionary.
            return list == null ? Enumerable.Empty<Dictionary<string, object>>() : list.OfType<Dictionary<string, object>>();
        }

        private static Dictionary<string, string> Strings(Dictionary<string, object> dict)
        {
            return dict == null ? new Dictionary<string, string>() : dict.ToDictionary(p => p.Key, p => Convert.ToString(p.Value));
        }

        private static Dictionary<string, int> Ints(Dictionary<string, object> dict)
        {
            return dict == null ? new Dictionary<string, int>() : dict.ToDictionary(p => p.Key, p => Convert.ToInt32(p.Value));
        }

        private static object Get(Dictionary<string, object> dict, string key)
        {
            object value;
            // dict must not be null; each caller either checks for null first or receives its
            // dictionaries from Dicts.
            return dict.TryGetValue(key, out value) ? value : null;
        }

        private static int Int(Dictionary<string, object> dict, string key)
        {
            var value = Get(dict, key);
            // A key stored with a null value also gives 0, because Get returns null for it too.
            return value == null ? 0 : Convert.ToInt32(value);
        }

        private static float Float(Dictionary<string, object> dict, string key)
        {
            var value = Get(dict, key);
            return value == null ? 0 : Convert.ToSingle(value);
        }

        private static string Str(Dictionary<string, object> dict, string key)
        {
            var value = Get(dict, key);
            // Unlike Strings, a missing key gives null here.
            return value == null ? null : Convert.ToString(value);
        }
    }
}
