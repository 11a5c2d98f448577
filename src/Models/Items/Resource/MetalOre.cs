/*
 * Metal ore as a stackable resource with its own prefab path, marked for furnace conversion.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Models.Items.Resource
{
    public class MetalOre : ItemBase
    {
        public MetalOre()
        {
            Category = ItemCategory.Resource;
            IsStackable = true;
            Name = "MetalOre";
            LocalizedName = "item-metal_ore";
            LocalizedType = "item_type-resource";
            Description = "item_type-resource_descr";
            IconSprite = "Item_Metal_Ore";

            Prefab = "Prefabs/Items/MetalOre";
            ItemConverterType = ItemConverterType.Furnace;
            // One new MetalFragment mapped to 8, so one ore yields eight fragments, worth 8 × 5 =
            // 40 at fragment shop price.
            CookingResult = new Dictionary<ItemBase, int>();
            CookingResult.Add(new MetalFragment(), 8);
        }
    }
}
