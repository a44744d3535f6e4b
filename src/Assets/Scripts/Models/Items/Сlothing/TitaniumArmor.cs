/*
 * Defines non-stackable clothing for the Vest slot with maximum durability 600 and a
 * damage-resistance effect of 35, the highest among these items, crafted in CraftTime 90 from 50
 * Titanium and 5 Leather.
 */
using Assets.Scripts.Models.Items.ItemEffects;
using Assets.Scripts.Models.Items.Resource;

namespace Assets.Scripts.Models.Items.Сlothing
{
    public class TitaniumArmor : EquipmentItem
    {
        public TitaniumArmor(int currentDurability = -1) : base("TitaniumArmor", ItemCategory.Сlothing)
        {
            SetDurability(600, currentDurability);
            IsStackable = false;
            ClothingCategory = ClothingCategory.Vest;
            ItemEffect = new ItemEffectDamageResistance(35);
            CraftTime = 90;
            Recipe.Add(new Titanium(), 50);
            Recipe.Add(new Leather(), 5);
        }
    }
}
