/*
 * Onion food item, named by OnionSeed's BasePlant. It is priced 35 against the seed's 80 and has a
 * hunger effect of 100.
 */
using Assets.Scripts.Models.Items.Farming.Seeds;
using UnityEngine;

namespace Assets.Scripts.Models.Items.Farming.Vegetables
{
    public class Onion : ConsumableItem
    {
        public Onion()
        {
            Name = "Onion";
            LocalizedName = "item-onion";
            IconSprite = "Onion";
            Category = ItemCategory.Food;
            IsStackable = true;
            LocalizedType = "item_type-food";
            Description = "item_type-food_descr";
            ShopPrice = 35;

            HungerEffect = 100f;
            FarmingPointsToLearn = 1f;
        }
    }
}
