/*
 * Set for ground placement as "Bench"; it is a plain ItemBase with no build-square points, crafted
 * from 10 WoodPlankItem, CraftTime 30.
 */
using Assets.Scripts.Models.Items.Resource;

namespace Assets.Scripts.Models.Items.Construction
{
    public class Bench : ItemBase
    {
        public Bench() : base("Bench", ItemCategory.Construction)
        {
            SetGroundPlacement("Bench");
            CraftTime = 30;
            Recipe.Add(new WoodPlankItem(), 10);
        }
    }
}
