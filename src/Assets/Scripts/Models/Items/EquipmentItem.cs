namespace Assets.Scripts.Models.Items
{
    /// <summary>
    /// Worn or spent by a weapon (clothing, arrows, ammunition); never held in the hands.
    /// </summary>
    public class EquipmentItem : ItemBase
    {
        protected EquipmentItem(string name, ItemCategory category) : base(name, category)
        {
        }
    }
}
