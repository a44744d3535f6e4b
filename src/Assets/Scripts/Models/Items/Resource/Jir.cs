/*
 * Resource with EnergyOfBurning 10 and TimeOfBurning 30, double the wood's burn time.
 */
namespace Assets.Scripts.Models.Items.Resource
{
    public class Jir : ItemBase
    {
        public Jir() : base("Jir", ItemCategory.Resource)
        {
            EnergyOfBurning = 10;
            TimeOfBurning = 30;
        }
    }
}
