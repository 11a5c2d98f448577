/*
 * Common setup for every seed. This constructor runs before each subclass constructor and sets
 * category, stacking and the type texts.
 */
using Assets.Scripts.Models.Items;
using UnityEngine;

namespace Assets.Scripts.Models.Items.Farming.Seeds
{
    public class SeedItemBase : ItemBase
    {
        /// <summary>
        /// Name of the vegetable item this seed grows, e.g. "Corn"; only subclasses can set it.
        /// </summary>
        public string BasePlant { get; protected set; }

        public SeedItemBase()
        {
            Category = ItemCategory.Seeds;
            IsStackable = true;
            LocalizedType = "item_type-seeds";
            Description = "item_type-seeds_descr";
            CategorySprite = "SeedItemIcon";
        }
    }
}
