namespace Assets.Scripts.Models.Items
{
    /// <summary>
    /// An item and how many of it, named by its factory key.
    /// </summary>
    public class AmountItem
    {
        public ItemBase Item { get; private set; }
        public int Amount { get; private set; }

        public AmountItem(string itemName, int amount)
        {
            Item = ItemBaseFactory.GetItem(itemName);
            Amount = amount;
        }
    }
}
