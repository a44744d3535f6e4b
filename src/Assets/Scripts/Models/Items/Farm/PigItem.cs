/*
 * Non-stackable pig with a maximum durability of 600, laid down through the Pig animal prefab;
 * ShopPrice 300, and no recipe is added.
 */
namespace Assets.Scripts.Models.Items.Farm
{
    public class PigItem : ItemBase
    {
        public PigItem(int currentDurability = -1) : base("Pig", ItemCategory.Common)
        {
            SetDurability(600, currentDurability);
            IsStackable = false;
            GroundPlacementPrefab = "Prefabs/Animals/Pig";
            ShopPrice = 300;
        }
    }
}
