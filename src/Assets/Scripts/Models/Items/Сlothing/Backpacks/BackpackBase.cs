namespace Assets.Scripts.Models.Items.Сlothing.Backpacks
{
    /// <summary>
    /// Crafting one changes the player's backpack, and with it the inventory size.
    /// </summary>
    public class BackpackBase : EquipmentItem
    {
        public BackpackType BackpackType { get; protected set; }

        protected BackpackBase(string name, BackpackType type) : base(name, ItemCategory.Сlothing)
        {
            BackpackType = type;
            IsStackable = false;
        }
    }
}
