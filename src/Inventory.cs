using System.Collections.Generic;

/// <summary>
/// The player's inventory: the bag slots, five quick slots and the four clothing slots. Stacks in
/// the quick slots count and merge like those in the bag.
/// </summary>
public partial class Inventory : InventoryBase
{
    public List<ItemHolder> QuickSlots = new List<ItemHolder>(new ItemHolder[5]);

    public ItemHolder HatSlot { get; set; }
    public ItemHolder VestSlot { get; set; }
    public ItemHolder PantsSlot { get; set; }
    public ItemHolder BootsSlot { get; set; }

    protected override IEnumerable<List<ItemHolder>> SlotLists()
    {
        yield return Slots;
        yield return QuickSlots;
    }
}
