/*
 * Resource item with only base defaults; its IconSprite becomes "Mysticalcrystal".
 */
namespace Assets.Scripts.Models.Items.Other
{
    public class MysticalCrystal : ItemBase
    {
        public MysticalCrystal() : base("Mystical crystal", ItemCategory.Resource)
        {
        }
    }
}
