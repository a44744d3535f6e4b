/*
 * Defines non-stackable clothing for the Pants slot with maximum durability 200 and a
 * damage-resistance effect of 12, crafted in CraftTime 25 from 8 Leather.
 */
using Assets.Scripts.Models.Items.ItemEffects;
using Assets.Scripts.Models.Items.Resource;

namespace Assets.Scripts.Models.Items.Сlothing
{
    public class LeatherPants : EquipmentItem
    {
        public LeatherPants(int currentDurability = -1) : base("LeatherPants", ItemCategory.Сlothing)
        {
            SetDurability(200, currentDurability);
            IsStackable = false;
            ClothingCategory = ClothingCategory.Pants;
            ItemEffect = new ItemEffectDamageResistance(12);
            CraftTime = 25;
            Recipe.Add(new Leather(), 8);
        }
    }
}
