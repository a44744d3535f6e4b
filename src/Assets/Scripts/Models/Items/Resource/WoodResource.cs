/*
 * Resource named "Wood" with EnergyOfBurning 10 and TimeOfBurning 15.
 */
namespace Assets.Scripts.Models.Items.Resource
{
    public class WoodResource : ItemBase
    {
        public WoodResource() : base("Wood", ItemCategory.Resource)
        {
            EnergyOfBurning = 10;
            TimeOfBurning = 15;
        }
    }
}
