/*
 * Empty bottle: a plain ItemBase rather than a ConsumableItem, so it sets no effects. It is
 * stackable and priced 12, the same as the full bottle.
 */
using UnityEngine;

namespace Assets.Scripts.Models.Items.Food
{
    public class EmptyBottleWater : ItemBase
    {
        public EmptyBottleWater()
        {
            Category = ItemCategory.Food;
            IsStackable = true;
            Name = "Empty Bottled Water";
            ShopPrice = 12;

            LocalizedName = "empty_bottle";
            LocalizedType = "item_type-food";
            Description = "item_type-food_descr";
            IconSprite = "empty_bottle_water";

            // IsEmptyPacking plus PackingItem point at the Name "Bottled Water", mirroring that
            // item's IsFullPacking link to this one.
            IsEmptyPacking = true;
            PackingItem = "Bottled Water";
        }
    }
}
