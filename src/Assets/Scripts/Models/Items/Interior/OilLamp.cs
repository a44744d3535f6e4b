/*
 * Ground-placed Decor lamp crafted in 40 from 5 metal fragments, 2 glass fragments and 2 Jir;
 * ShopPrice stays 0.
 */
using Assets.Scripts.Models.Items.Resource;

namespace Assets.Scripts.Models.Items.Interior
{
    public class OilLamp : ItemBase
    {
        public OilLamp() : base("Oil Lamp", ItemCategory.Decor)
        {
            SetGroundPlacement("OilLamp");
            CraftTime = 40;
            Recipe.Add(new MetalFragment(), 5);
            Recipe.Add(new GlassFragment(), 2);
            Recipe.Add(new Jir(), 2);
        }
    }
}
