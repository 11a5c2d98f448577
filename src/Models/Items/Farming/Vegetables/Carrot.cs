/*
 * Carrot food item priced at 40. Its hunger effect of 100 ties Onion for the smallest among the
 * vegetables, yet it sells above Onion's 35.
 */
using Assets.Scripts.Models.Items.Farming.Seeds;
using UnityEngine;

namespace Assets.Scripts.Models.Items.Farming.Vegetables
{
    public class Carrot : ConsumableItem
    {
        public Carrot()
        {
            Name = "Carrot";
            LocalizedName = "item-carrot";
            IconSprite = "Carrot";
            Category = ItemCategory.Food;
            IsStackable = true;
            LocalizedType = "item_type-food";
            Description = "item_type-food_descr";
            ShopPrice = 40;

            HungerEffect = 100f;
            FarmingPointsToLearn = 1f;
        }
    }
}
