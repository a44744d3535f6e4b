/*
 * Defines non-stackable clothing for the Hat slot with maximum durability 400 and a
 * damage-resistance effect of 15, crafted in CraftTime 40 from 25 MetalFragment and 3 Leather.
 */
using Assets.Scripts.Models.Items.ItemEffects;
using Assets.Scripts.Models.Items.Resource;

namespace Assets.Scripts.Models.Items.Сlothing
{
    public class MetalHelmet : EquipmentItem
    {
        public MetalHelmet(int currentDurability = -1) : base("MetalHelmet", ItemCategory.Сlothing)
        {
            SetDurability(400, currentDurability);
            IsStackable = false;
            ClothingCategory = ClothingCategory.Hat;
            ItemEffect = new ItemEffectDamageResistance(15);
            CraftTime = 40;
            Recipe.Add(new MetalFragment(), 25);
            Recipe.Add(new Leather(), 3);
        }
    }
}
