/*
 * Cucumber food item, named by CucumberSeed's BasePlant. It sells for 35, less than half the
 * seed's 80, and gives 200 hunger.
 */
using Assets.Scripts.Models.Items.Farming.Seeds;
using UnityEngine;

namespace Assets.Scripts.Models.Items.Farming.Vegetables
{
    public class Cucumber : ConsumableItem
    {
        public Cucumber()
        {
            Name = "Cucumber";
            LocalizedName = "item-cucumber";
            IconSprite = "Cucumber";
            Category = ItemCategory.Food;
            IsStackable = true;
            LocalizedType = "item_type-food";
            Description = "item_type-food_descr";
            ShopPrice = 35;

            HungerEffect = 200f;
            FarmingPointsToLearn = 1f;
        }
    }
}
