using Assets.Scripts.Models;
using Assets.Scripts.Models.Items;
using Assets.Scripts.UI.InventoryControllers;

public partial class InventoryBase
{
    /// <summary>
    /// Makes MaxSlotsAmount slots, keeping what they hold when a save has filled them before the
    /// object starts; player is null for anything but the player's own.
    /// </summary>
    public virtual void Init(PlayerViewController player)
    {
        Slots.AddRange(new ItemHolder[System.Math.Max(0, MaxSlotsAmount - Slots.Count)]);
        Changed();
    }
}

public partial class Inventory
{
    /// <summary>
    /// The player's bag has 12 slots, 16 with a medium backpack and 20 with a big one.
    /// </summary>
    public override void Init(PlayerViewController player)
    {
        if (player != null)
        {
            MaxSlotsAmount = 12 + 4 * (int)player.BackpackType;
        }
        base.Init(player);
    }

    /// <summary>
    /// Adds amount items like item, with its wear: clothing goes on when its slot is empty, a
    /// stackable item as one stack, anything else one to a slot. False, with nothing added, when
    /// they do not fit.
    /// </summary>
    public bool AddCraftItem(ItemBase item, int amount, EquipmentPanel panel)
    {
        if (item.Category == ItemCategory.Сlothing && amount == 1 && PutOn(ItemHolderFactory.GetItem(item.Name, 1, item.CurrentDurability)))
        {
            panel.UpdateView();
            return true;
        }
        if (item.IsStackable)
        {
            return Add(ItemHolderFactory.GetItem(item.Name, amount, item.CurrentDurability));
        }
        if (Slots.FindAll(IsFree).Count < amount)
        {
            return false;
        }
        for (var i = 0; i < amount; i++)
        {
            Add(ItemHolderFactory.GetItem(item.Name, 1, item.CurrentDurability));
        }
        return true;
    }

    private bool PutOn(ItemHolder clothes)
    {
        switch (clothes.Item.ClothingCategory)
        {
            case ClothingCategory.Hat:
                if (HatSlot != null) return false;
                HatSlot = clothes;
                return true;
            case ClothingCategory.Vest:
                if (VestSlot != null) return false;
                VestSlot = clothes;
                return true;
            case ClothingCategory.Pants:
                if (PantsSlot != null) return false;
                PantsSlot = clothes;
                return true;
            case ClothingCategory.Boots:
                if (BootsSlot != null) return false;
                BootsSlot = clothes;
                return true;
        }
        return false;
    }
}
