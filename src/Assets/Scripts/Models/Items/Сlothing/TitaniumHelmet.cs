/*
 * Defines non-stackable clothing for the Hat slot with maximum durability 600 and a
 * damage-resistance effect of 20, crafted in CraftTime 60 from 25 Titanium and 3 Leather.
 */
using Assets.Scripts.Models.Items.ItemEffects;
using Assets.Scripts.Models.Items.Resource;

namespace Assets.Scripts.Models.Items.Сlothing
{
    public class TitaniumHelmet : EquipmentItem
    {
        public TitaniumHelmet(int currentDurability = -1) : base("TitaniumHelmet", ItemCategory.Сlothing)
        {
            SetDurability(600, currentDurability);
            IsStackable = false;
            ClothingCategory = ClothingCategory.Hat;
            ItemEffect = new ItemEffectDamageResistance(20);
            CraftTime = 60;
            Recipe.Add(new Titanium(), 25);
            Recipe.Add(new Leather(), 3);
        }
    }
}
