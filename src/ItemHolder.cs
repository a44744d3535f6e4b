using Assets.Scripts.Models.Items;
using UnityEngine;

/// <summary>
/// A stack: one item and how many of it. The amount is kept masked with the key of the session it
/// was made in, so memory editors do not find it by its value.
/// </summary>
public class ItemHolder
{
    /// <summary>
    /// The session's masking key; GameManager picks a new one on start.
    /// </summary>
    public static int RandomInt;

    private readonly int _key = RandomInt;
    private int _maskedAmount;

    public ItemHolder(ItemBase item, int amount)
    {
        Item = item;
        Amount = amount;
    }

    public ItemBase Item { get; private set; }

    public int Amount
    {
        get { return _maskedAmount ^ _key; }
        private set { _maskedAmount = value ^ _key; }
    }

    /// <summary>
    /// Adds delta, which may be negative; the amount stops at 0.
    /// </summary>
    public void ChangeAmount(int delta)
    {
        Amount = Mathf.Max(0, Amount + delta);
    }
}
