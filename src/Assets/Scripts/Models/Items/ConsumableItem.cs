namespace Assets.Scripts.Models.Items
{
    /// <summary>
    /// Eaten, drunk or applied: each effect is added to the matching stat (Character.UseConsumableItem).
    /// </summary>
    public class ConsumableItem : ItemBase
    {
        public float HealthEffect { get; protected set; }
        public float HungerEffect { get; protected set; }
        public float ThirstEffect { get; protected set; }
        public float EnergyEffect { get; protected set; }
        public float ComfortEffect { get; protected set; }
        public float MoodEffect { get; protected set; }

        protected ConsumableItem(string name, ItemCategory category) : base(name, category)
        {
            Usable = true;
        }
    }
}
