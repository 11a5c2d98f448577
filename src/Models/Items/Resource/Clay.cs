/*
 * Clay as a stackable resource marked for furnace conversion.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Models.Items.Resource
{
    public class Clay : ItemBase
    {
        public Clay()
        {
            Category = ItemCategory.Resource;
            IsStackable = true;
            Name = "Clay";
            LocalizedName = "item-clay";
            LocalizedType = "item_type-resource";
            Description = "item_type-resource_descr";
            IconSprite = "Item_Clay";
            ItemConverterType = ItemConverterType.Furnace;
            // One new Brick mapped to 3, so one clay yields three bricks under this table.
            CookingResult = new Dictionary<ItemBase, int>();
            CookingResult.Add(new Brick(), 3);
        }
    }
}
