/*
 * Defines non-stackable clothing for the Hat slot with maximum durability 200 and a
 * damage-resistance effect of 10, crafted in CraftTime 20 from 5 Leather.
 */
using Assets.Scripts.Models.Items.ItemEffects;
using Assets.Scripts.Models.Items.Resource;

namespace Assets.Scripts.Models.Items.Сlothing
{
    public class LeatherCap : EquipmentItem
    {
        public LeatherCap(int currentDurability = -1) : base("LeatherCap", ItemCategory.Сlothing)
        {
            SetDurability(200, currentDurability);
            IsStackable = false;
            ClothingCategory = ClothingCategory.Hat;
            ItemEffect = new ItemEffectDamageResistance(10);
            CraftTime = 20;
            Recipe.Add(new Leather(), 5);
        }
    }
}
