/*
 * Defines non-stackable clothing for the Vest slot with maximum durability 200 and a
 * damage-resistance effect of 15, crafted in CraftTime 30 from 10 Leather.
 */
using Assets.Scripts.Models.Items.ItemEffects;
using Assets.Scripts.Models.Items.Resource;

namespace Assets.Scripts.Models.Items.Сlothing
{
    public class LeatherVest : EquipmentItem
    {
        public LeatherVest(int currentDurability = -1) : base("LeatherVest", ItemCategory.Сlothing)
        {
            SetDurability(200, currentDurability);
            IsStackable = false;
            ClothingCategory = ClothingCategory.Vest;
            ItemEffect = new ItemEffectDamageResistance(15);
            CraftTime = 30;
            Recipe.Add(new Leather(), 10);
        }
    }
}
