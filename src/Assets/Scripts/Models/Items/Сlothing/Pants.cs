/*
 * Defines non-stackable clothing for the Pants slot with maximum durability 100 and a
 * damage-resistance effect of 8, crafted in CraftTime 15 from 8 Cloth.
 */
using Assets.Scripts.Models.Items.ItemEffects;
using Assets.Scripts.Models.Items.Resource;

namespace Assets.Scripts.Models.Items.Сlothing
{
    public class Pants : EquipmentItem
    {
        public Pants(int currentDurability = -1) : base("Pants", ItemCategory.Сlothing)
        {
            SetDurability(100, currentDurability);
            IsStackable = false;
            ClothingCategory = ClothingCategory.Pants;
            ItemEffect = new ItemEffectDamageResistance(8);
            CraftTime = 15;
            Recipe.Add(new Cloth(), 8);
        }
    }
}
