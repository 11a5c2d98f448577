/*
 * Base for items that are used up: its constructor marks every instance Usable and Consumable, and
 * subclasses set the six effect values through protected setters.
 */
namespace Assets.Scripts.Models.Items
{
    public class ConsumableItem : ItemBase
    {
        public ConsumableItem()
        {
            Usable = true;
            Consumable = true;
        }

        public float HealthEffect { get; protected set; }
        public float HungerEffect { get; protected set; }
        public float ThirstEffect { get; protected set; }
        public float EnergyEffect { get; protected set; }
        public float ComfortEffect { get; protected set; }
        public float MoodEffect { get; protected set; }
    }
}
