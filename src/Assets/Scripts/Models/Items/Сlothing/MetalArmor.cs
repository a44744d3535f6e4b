/*
 * Defines non-stackable clothing for the Vest slot with maximum durability 400 and a
 * damage-resistance effect of 25, crafted in CraftTime 60 from 50 MetalFragment and 5 Leather.
 */
using Assets.Scripts.Models.Items.ItemEffects;
using Assets.Scripts.Models.Items.Resource;

namespace Assets.Scripts.Models.Items.Сlothing
{
    public class MetalArmor : EquipmentItem
    {
        public MetalArmor(int currentDurability = -1) : base("MetalArmor", ItemCategory.Сlothing)
        {
            SetDurability(400, currentDurability);
            IsStackable = false;
            ClothingCategory = ClothingCategory.Vest;
            ItemEffect = new ItemEffectDamageResistance(25);
            CraftTime = 60;
            Recipe.Add(new MetalFragment(), 50);
            Recipe.Add(new Leather(), 5);
        }
    }
}
