/*
 * Chilli food item: a stackable ConsumableItem at price 40 and hunger 120, with the same category
 * and type texts as the other vegetables.
 */
using Assets.Scripts.Models.Items.Farming.Seeds;
using UnityEngine;

namespace Assets.Scripts.Models.Items.Farming.Vegetables
{
    public class Chilli : ConsumableItem
    {
        public Chilli()
        {
            Name = "Chilli";
            LocalizedName = "item-chilli";
            IconSprite = "Chilli";
            Category = ItemCategory.Food;
            IsStackable = true;
            LocalizedType = "item_type-food";
            Description = "item_type-food_descr";
            ShopPrice = 40;

            HungerEffect = 120f;
            FarmingPointsToLearn = 1f;
        }
    }
}
