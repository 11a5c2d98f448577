/*
 * Lettuce food item, named by LettuceSeed's BasePlant. It is priced 35 against the seed's 80 and
 * gives 300 hunger, tied with Aubergine.
 */
using Assets.Scripts.Models.Items.Farming.Seeds;
using UnityEngine;

namespace Assets.Scripts.Models.Items.Farming.Vegetables
{
    public class Lettuce : ConsumableItem
    {
        public Lettuce()
        {
            Name = "Lettuce";
            LocalizedName = "item-lettuce";
            IconSprite = "Lettuce";
            Category = ItemCategory.Food;
            IsStackable = true;
            LocalizedType = "item_type-food";
            Description = "item_type-food_descr";
            ShopPrice = 35;

            HungerEffect = 300f;
            FarmingPointsToLearn = 1f;
        }
    }
}
