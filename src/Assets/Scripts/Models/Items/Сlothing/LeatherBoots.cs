/*
 * Defines non-stackable clothing for the Boots slot with maximum durability 200 and damage
 * resistance 8, up from the cloth Boots' 100 and 5, crafted in CraftTime 20 from 5 Leather.
 */
using Assets.Scripts.Models.Items.ItemEffects;
using Assets.Scripts.Models.Items.Resource;

namespace Assets.Scripts.Models.Items.Сlothing
{
    public class LeatherBoots : EquipmentItem
    {
        public LeatherBoots(int currentDurability = -1) : base("LeatherBoots", ItemCategory.Сlothing)
        {
            SetDurability(200, currentDurability);
            IsStackable = false;
            ClothingCategory = ClothingCategory.Boots;
            ItemEffect = new ItemEffectDamageResistance(8);
            CraftTime = 20;
            Recipe.Add(new Leather(), 5);
        }
    }
}
