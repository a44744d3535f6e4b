using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Item slots of a box, a furnace, a pen or the player's bag. A slot holds a stack or null; a
/// stack used up to 0 counts as a free slot.
/// </summary>
public partial class InventoryBase
{
    public List<ItemHolder> Slots = new List<ItemHolder>();

    public int MaxSlotsAmount { get; set; }

    /// <summary>
    /// Set on every change; the panel showing the inventory clears it when it redraws.
    /// </summary>
    public bool NeedsRefresh { get; set; }

    public event Action OnChange;

    public void AddSlots(int amount)
    {
        for (var i = 0; i < amount; i++)
        {
            Slots.Add(null);
        }
        MaxSlotsAmount = Slots.Count;
        Changed();
    }

    /// <summary>
    /// A stackable item joins a stack of the same name, otherwise it takes the first free slot.
    /// False when there is none, and then nothing changes.
    /// </summary>
    public bool Add(ItemHolder itemHolder)
    {
        if (itemHolder == null || itemHolder.Item == null)
        {
            return false;
        }

        if (itemHolder.Item.IsStackable)
        {
            var stack = Holders().FirstOrDefault(h => h != null && h.Amount > 0 && h.Item.Name == itemHolder.Item.Name);
            if (stack != null)
            {
                stack.ChangeAmount(itemHolder.Amount);
                Changed();
                return true;
            }
        }

        var free = FreeSlot();
        if (free < 0)
        {
            return false;
        }
        Slots[free] = itemHolder;
        Changed();
        return true;
    }

    public void Remove(ItemHolder itemHolder)
    {
        var i = Slots.IndexOf(itemHolder);
        if (i >= 0)
        {
            Slots[i] = null;
            Changed();
        }
    }

    /// <summary>
    /// How many items of exactly this class the inventory holds.
    /// </summary>
    public int GetAmountResource(Type itemType)
    {
        return Holders().Where(h => IsOf(h, itemType)).Sum(h => h.Amount);
    }

    /// <summary>
    /// The first stack of this class holding at least amount, or null.
    /// </summary>
    public ItemHolder GetItemHolder(Type itemType, int amount)
    {
        return Holders().FirstOrDefault(h => IsOf(h, itemType) && h.Amount >= amount);
    }

    /// <summary>
    /// Takes amount items of this class, stack by stack, and frees the slots it empties.
    /// </summary>
    public void UseResource(Type itemType, int amount)
    {
        foreach (var slots in SlotLists())
        {
            for (var i = 0; i < slots.Count && amount > 0; i++)
            {
                if (IsOf(slots[i], itemType))
                {
                    var used = Math.Min(amount, slots[i].Amount);
                    slots[i].ChangeAmount(-used);
                    amount -= used;
                    if (slots[i].Amount == 0)
                    {
                        slots[i] = null;
                    }
                }
            }
        }
        Changed();
    }

    protected virtual IEnumerable<List<ItemHolder>> SlotLists()
    {
        yield return Slots;
    }

    private IEnumerable<ItemHolder> Holders()
    {
        return SlotLists().SelectMany(slots => slots);
    }

    private int FreeSlot()
    {
        return Slots.FindIndex(IsFree);
    }

    protected static bool IsFree(ItemHolder holder)
    {
        return holder == null || holder.Amount <= 0;
    }

    protected void Changed()
    {
        NeedsRefresh = true;
        if (OnChange != null)
        {
            OnChange();
        }
    }

    private static bool IsOf(ItemHolder holder, Type itemType)
    {
        return holder != null && holder.Item != null && holder.Item.GetType() == itemType;
    }
}
