/*
 * Sulfur ore as a stackable resource with its own prefab, marked for furnace conversion.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Models.Items.Resource
{
    public class SulfurOre : ItemBase
    {

        public SulfurOre()
        {
            Category = ItemCategory.Resource;
            IsStackable = true;
            Name = "SulfurOre";
            LocalizedName = "item-sulfur_ore";
            LocalizedType = "item_type-resource";
            Description = "item_type-resource_descr";
            IconSprite = "Item_Sulfur_Ore";
            Prefab = "Prefabs/Items/SulfurOre";
            ItemConverterType = ItemConverterType.Furnace;
            // One new Sulfur mapped to 6. That is enough for one gunpowder recipe of 4 with 2 left
            // over.
            CookingResult = new Dictionary<ItemBase, int>();
            CookingResult.Add(new Sulfur(), 6);
        }
    }
}
