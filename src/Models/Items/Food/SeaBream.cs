/*
 * Raw sea bream: 100 hunger at a cost of 15 health. It is set for campfire conversion.
 */
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.Items.Resource;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Models.Items.Food
{
    public class SeaBream : ConsumableItem
    {
        public SeaBream()
        {
            Category = ItemCategory.Food;
            IsStackable = true;
            Name = "SeaBream";
            ShopPrice = 10;

            LocalizedName = "item-sea_bream";
            LocalizedType = "item_type-food";
            Description = "item_type-food_descr";
            IconSprite = "Item_SeaBream";

            CraftTime = 5;
            Recipe = new Dictionary<ItemBase, int>() {
                    { new WoodPlankItem(), 4 }
                };
            ItemConverterType = ItemConverterType.Campfire;

            CookingResult = new Dictionary<ItemBase, int>();
            // Same pattern as Meat: one SeaBreamGrilled per entry. That item doubles hunger to 200
            // and sets no health penalty.
            CookingResult.Add(new SeaBreamGrilled(), 1);

            HungerEffect = 100f;
            HealthEffect = -15f;
        }
    }
}
