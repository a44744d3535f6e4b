using Assets.Scripts.Models;
using Assets.Scripts.Models.Items;

/// <summary>
/// An item and how many of it, such as one reward of a chest.
/// </summary>
public class AmountItem
{
	public ItemBase Item { get; private set; }
	public int Amount { get; private set; }

	public AmountItem(string itemName, int amount)
	{
		Item = FactoryManager.ItemBaseFactory.GetItem(itemName);
		Amount = amount;
	}
}
