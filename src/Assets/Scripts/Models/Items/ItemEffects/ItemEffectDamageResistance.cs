namespace Assets.Scripts.Models.Items.ItemEffects
{
    /// <summary>
    /// Takes EffectPoints percent off every hit on the player.
    /// </summary>
    public class ItemEffectDamageResistance : ItemEffect
    {
        public ItemEffectDamageResistance(float points)
        {
            EffectType = "Damage Res.";
            EffectPoints = points;
        }
    }
}
