/*
 * Grilled meat, the item listed in Meat's CookingResult. It sets no converter type and no health
 * effect, and at 600 hunger it is the most filling food in these files.
 */
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.Items.Resource;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Models.Items.Food
{
    public class MeatGrilled : ConsumableItem
    {
        public MeatGrilled()
        {
            Category = ItemCategory.Food;
            IsStackable = true;
            Name = "Meat Grilled";
            ShopPrice = 18;

            LocalizedName = "item-meat_grilled";
            LocalizedType = "item_type-food";
            Description = "item_type-food_descr";
            IconSprite = "Item_Meat_Grilled";

            CraftTime = 5;
            Recipe = new Dictionary<ItemBase, int>() {
                    { new WoodPlankItem(), 4 }
                };

            HungerEffect = 600f;
        }
    }
}
