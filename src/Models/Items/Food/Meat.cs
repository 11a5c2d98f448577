/*
 * Raw meat: eating it gives 200 hunger but costs 25 health. ItemConverterType marks it for the
 * campfire, and CookingResult lists one MeatGrilled.
 */
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.Items.Resource;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Models.Items.Food
{
    public class Meat : ConsumableItem
    {
        public Meat()
        {
            Category = ItemCategory.Food;
            IsStackable = true;
            Name = "Meat";
            ShopPrice = 18;

            LocalizedName = "item-meat";
            LocalizedType = "item_type-food";
            Description = "item_type-food_descr";
            IconSprite = "Item_Meat";

            CraftTime = 5;
            Recipe = new Dictionary<ItemBase, int>() {
                    { new WoodPlankItem(), 4 }
                };

            ItemConverterType = ItemConverterType.Campfire;

            // A new dictionary per Meat instance, filled with Add. The value 1 is the count of
            // MeatGrilled produced.
            CookingResult = new Dictionary<ItemBase, int>();
            CookingResult.Add(new MeatGrilled(), 1);

            HungerEffect = 200f;
            HealthEffect = -25f;
        }
    }
}
