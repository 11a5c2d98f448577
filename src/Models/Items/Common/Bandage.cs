/*
 * Defines a stackable consumable, crafted from 2 cloth, that applies a health effect of 2.
 */
using System.Collections.Generic;
using Assets.Scripts.Models.Items.Resource;

namespace Assets.Scripts.Models.Items.Common
{
    public class Bandage : ConsumableItem
    {
        public Bandage() {
            Category = ItemCategory.Common;
            // This is the only item shown in the Common items that sets itself stackable.
            IsStackable = true;

            Name = "Bandage";
            LocalizedName = "item-bandage";
            LocalizedType = "item_type-other";
            Description = "item_type-other_descr";

            IconSprite = "Item_Bandage";
            // It uses a held Prefab instead of the ground placement prefabs that the placeable
            // items set.
            Prefab = "Prefabs/Items/Bandage";

            CraftTime = 2;
            CraftPointsToLearn = 0.05f;

            Recipe = new Dictionary<ItemBase, int>();
            Recipe[new Cloth()] = 2;

            HealthEffect = 2;
        }
    }
}
