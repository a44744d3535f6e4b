/*
 * Set for ground placement as "StreetStairs"; unlike the other stairs it is a plain ItemBase,
 * crafted from 15 WoodPlankItem.
 */
using Assets.Scripts.Models.Items.Resource;

namespace Assets.Scripts.Models.Items.Construction
{
    public class StreetStairs : ItemBase
    {
        public StreetStairs() : base("StreetStairs", ItemCategory.Construction)
        {
            SetGroundPlacement("StreetStairs");
            CraftTime = 30;
            Recipe.Add(new WoodPlankItem(), 15);
        }
    }
}
