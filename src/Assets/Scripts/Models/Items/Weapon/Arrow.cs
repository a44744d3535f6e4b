/*
 * Defines Arrow as an Ammo-category item with CraftTime 3, crafted from one WoodResource and one
 * StoneResource.
 */
using Assets.Scripts.Models.Items.Resource;

namespace Assets.Scripts.Models.Items.Weapon
{
    public class Arrow : EquipmentItem
    {
        public Arrow() : base("Arrow", ItemCategory.Ammo)
        {
            CraftTime = 3;
            Recipe.Add(new WoodResource(), 1);
            Recipe.Add(new StoneResource(), 1);
        }
    }
}
