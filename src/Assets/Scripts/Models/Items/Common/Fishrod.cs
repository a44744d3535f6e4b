/*
 * Non-stackable tool held through the Fishrod in-hand prefab; crafted from 3 wood and 2 Rope with
 * a CraftTime of 15.
 */
using Assets.Scripts.Models.Items.Resource;

namespace Assets.Scripts.Models.Items.Common
{
    public class Fishrod : ItemBase
    {
        public Fishrod() : base("Fishrod", ItemCategory.Tool)
        {
            IsStackable = false;
            InHandPrefab = "Prefabs/InHands/Fishrod";
            CraftTime = 15;
            Recipe.Add(new WoodResource(), 3);
            Recipe.Add(new Rope(), 2);
        }
    }
}
