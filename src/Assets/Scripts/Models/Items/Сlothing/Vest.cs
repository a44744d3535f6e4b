/*
 * Defines non-stackable clothing for the Vest slot with maximum durability 100 and a
 * damage-resistance effect of 10, crafted in CraftTime 15 from 10 Cloth.
 */
using Assets.Scripts.Models.Items.ItemEffects;
using Assets.Scripts.Models.Items.Resource;

namespace Assets.Scripts.Models.Items.Сlothing
{
    public class Vest : EquipmentItem
    {
        public Vest(int currentDurability = -1) : base("Vest", ItemCategory.Сlothing)
        {
            SetDurability(100, currentDurability);
            IsStackable = false;
            ClothingCategory = ClothingCategory.Vest;
            ItemEffect = new ItemEffectDamageResistance(10);
            CraftTime = 15;
            Recipe.Add(new Cloth(), 10);
        }
    }
}
