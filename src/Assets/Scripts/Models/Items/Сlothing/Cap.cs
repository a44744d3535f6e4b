/*
 * Defines non-stackable clothing for the Hat slot with maximum durability 100 and a
 * damage-resistance effect of 5, crafted in CraftTime 10 from 5 Cloth.
 */
using Assets.Scripts.Models.Items.ItemEffects;
using Assets.Scripts.Models.Items.Resource;

namespace Assets.Scripts.Models.Items.Сlothing
{
    public class Cap : EquipmentItem
    {
        public Cap(int currentDurability = -1) : base("Cap", ItemCategory.Сlothing)
        {
            SetDurability(100, currentDurability);
            IsStackable = false;
            ClothingCategory = ClothingCategory.Hat;
            ItemEffect = new ItemEffectDamageResistance(5);
            CraftTime = 10;
            Recipe.Add(new Cloth(), 5);
        }
    }
}
