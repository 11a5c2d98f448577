/*
 * Silica sand as a stackable resource with its own prefab, marked for furnace conversion.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Models.Items.Resource
{
    public class SilicaSand : ItemBase
    {
        public SilicaSand()
        {
            Category = ItemCategory.Resource;
            IsStackable = true;
            Name = "SilicaSand";
            LocalizedName = "item-silica_sand";
            LocalizedType = "item_type-resource";
            Description = "item_type-resource_descr";
            IconSprite = "Item_Silica_Sand";
            Prefab = "Prefabs/Items/SilicaSand";
            ItemConverterType = ItemConverterType.Furnace;
            // One new GlassFragment mapped to 2. GlassFragment has no ShopPrice, so the result
            // adds 0 to any shop sum.
            CookingResult = new Dictionary<ItemBase, int>();
            CookingResult.Add(new GlassFragment(), 2);
        }
    }
}
