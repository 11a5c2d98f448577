/*
 * Aubergine food item: a stackable ConsumableItem priced at 40 that gives 300 hunger. That ties
 * Lettuce, and only Corn at 400 is higher among the vegetables.
 */
using Assets.Scripts.Models.Items.Farming.Seeds;
using UnityEngine;

namespace Assets.Scripts.Models.Items.Farming.Vegetables
{
    public class Aubergine : ConsumableItem
    {
        public Aubergine()
        {
            Name = "Aubergine";
            LocalizedName = "item-aubergine";
            IconSprite = "Aubergine";
            Category = ItemCategory.Food;
            IsStackable = true;
            LocalizedType = "item_type-food";
            Description = "item_type-food_descr";
            ShopPrice = 40;

            HungerEffect = 300f;
            FarmingPointsToLearn = 1f;
        }
    }
}
