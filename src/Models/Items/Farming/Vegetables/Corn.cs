/*
 * Corn food item, named by CornSeed's BasePlant. At 50 it is the priciest vegetable and at 400
 * hunger the most filling, while its seed costs 80.
 */
using Assets.Scripts.Models.Items;
using UnityEngine;

namespace Assets.Scripts.Models.Items.Farming.Vegetables
{
    public class Corn : ConsumableItem
    {
        public Corn()
        {
            Name = "Corn";
            LocalizedName = "item-corn";
            IconSprite = "Corn";
            Category = ItemCategory.Food;
            IsStackable = true;
            LocalizedType = "item_type-food";
            Description = "item_type-food_descr";
            ShopPrice = 50;

            HungerEffect = 400f;
            FarmingPointsToLearn = 1f;
        }
    }
}
