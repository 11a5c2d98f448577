/*
 * Holds the player's saved inventory as three groups of dictionaries (main slots, quick slots and
 * equipment slots), each group holding one dictionary per stack property under a shared slot key.
 * Every dictionary starts empty rather than null.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Models
{
    /// <summary>
    /// The player's saved inventory. Main slots are keyed "Slot" + index, quick slots by the index
    /// (their ammo by "Slot" + index), equipment slots by "hat", "vest", "pants" and "boots".
    /// </summary>
    public class InventorySaveModel
    {
        /// <summary>
        /// In the main group, the dictionaries from here down keep the amount, durability, ammo,
        /// fluid amount and condition of the stack stored under the same key.
        /// </summary>
        public Dictionary<string, string> ItemsInSlots = new Dictionary<string, string>();
        public Dictionary<string, int> ItemsAmountInSlots = new Dictionary<string, int>();
        public Dictionary<string, int> ItemsCurrentDurabilityInSlots = new Dictionary<string, int>();
        public Dictionary<string, int> AmmoInSlots = new Dictionary<string, int>();
        public Dictionary<string, float> ItemsCurrentFluidAmountInSlots = new Dictionary<string, float>();
        public Dictionary<string, float> ItemsCurrentConditionsInSlots = new Dictionary<string, float>();

        /// <summary>
        /// The quick slot group has the same six properties as the main group.
        /// </summary>
        public Dictionary<string, string> ItemsInQuickSlots = new Dictionary<string, string>();
        public Dictionary<string, int> ItemsAmountInQuickSlots = new Dictionary<string, int>();
        public Dictionary<string, int> ItemsCurrentDurabilityInQuickSlots = new Dictionary<string, int>();
        public Dictionary<string, int> AmmoInQuickSlots = new Dictionary<string, int>();
        public Dictionary<string, float> ItemsCurrentFluidAmountInQuickSlots = new Dictionary<string, float>();
        public Dictionary<string, float> ItemsCurrentConditionsInQuickSlots = new Dictionary<string, float>();

        /// <summary>
        /// Equipment slots keep no ammo or condition entries, unlike the two groups above.
        /// </summary>
        public Dictionary<string, string> ItemsInEquipSlots = new Dictionary<string, string>();
        public Dictionary<string, int> ItemsAmountInEquipSlots = new Dictionary<string, int>();
        public Dictionary<string, int> ItemsCurrentDurabilityInEquipSlots = new Dictionary<string, int>();
        public Dictionary<string, float> ItemsCurrentFluidAmountInEquipSlots = new Dictionary<string, float>();
    }
}
