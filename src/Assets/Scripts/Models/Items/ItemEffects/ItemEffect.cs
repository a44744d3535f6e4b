namespace Assets.Scripts.Models.Items.ItemEffects
{
    /// <summary>
    /// What a worn item does, by EffectType, and how strongly.
    /// </summary>
    public class ItemEffect
    {
        public string EffectType { get; protected set; }
        public float EffectPoints { get; protected set; }
    }
}
