/*
 * Saved player inventory in three groups: main slots, quick slots and equip slots. Each group is
 * spread across three dictionaries: string values, amounts, and current durability.
 */
using System.Collections.Generic;

public class InventorySaveModel
{
    public Dictionary<string, string> ItemsInSlots = new Dictionary<string, string>();
    public Dictionary<string, int> ItemsAmountInSlots = new Dictionary<string, int>();
    public Dictionary<string, int> ItemsCurrentDurabilityInSlots = new Dictionary<string, int>();
    public Dictionary<string, string> ItemsInQuickSlots = new Dictionary<string, string>();
    public Dictionary<string, int> ItemsAmountInQuickSlots = new Dictionary<string, int>();
    public Dictionary<string, int> ItemsCurrentDurabilityInQuickSlots = new Dictionary<string, int>();
    public Dictionary<string, string> ItemsInEquipSlots = new Dictionary<string, string>();
    public Dictionary<string, int> ItemsAmountInEquipSlots = new Dictionary<string, int>();
    public Dictionary<string, int> ItemsCurrentDurabilityInEquipSlots = new Dictionary<string, int>();
}
