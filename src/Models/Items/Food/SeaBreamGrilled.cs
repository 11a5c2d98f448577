/*
 * Grilled sea bream, the item SeaBream's CookingResult lists. It gives 200 hunger and has no
 * health effect. It has its own 4-plank recipe but sets no converter type, so it is not itself
 * marked for the campfire.
 */
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.Items.Resource;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Models.Items.Food
{
    public class SeaBreamGrilled : ConsumableItem
    {
        public SeaBreamGrilled()
        {
            Category = ItemCategory.Food;
            IsStackable = true;
            Name = "SeaBreamGrilled";
            ShopPrice = 18;

            LocalizedName = "item-sea_bream_grilled";
            LocalizedType = "item_type-food";
            Description = "item_type-food_descr";
            IconSprite = "Item_SeaBream_Grilled";

            CraftTime = 5;
            Recipe = new Dictionary<ItemBase, int>() {
                    { new WoodPlankItem(), 4 }
                };

            HungerEffect = 200f;
        }
    }
}
