/*
 * Canned fish food item that gives 300 hunger and sells for 20. Note that its Name is "Fish Canned
 * Food", not the class name.
 */
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.Items.Resource;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Models.Items.Food
{
    public class CannedFood : ConsumableItem
    {
        public CannedFood()
        {
            Category = ItemCategory.Food;
            IsStackable = true;
            Name = "Fish Canned Food";
            ShopPrice = 20;

            LocalizedName = "item-canned_food";
            LocalizedType = "item_type-food";
            Description = "item_type-food_descr";
            IconSprite = "Canned_Food_Fish";

            Prefab = "Prefabs/Items/CannedFoodFish";

            CraftTime = 5;

            // Maps each ingredient item to its count. Here that is 4 WoodPlankItem, the same
            // recipe most of the foods use, with a CraftTime of 5.
            Recipe = new Dictionary<ItemBase, int>()
                {
                    { new WoodPlankItem(), 4 }
                };

            HungerEffect = 300f;
        }
    }
}
