/*
 * Car belts as a car part that needs a workbench, takes CraftTime 5 and costs 220 in the shop.
 * Condition starts at 100.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Models.Items.Mechanics
{
    public class CarBelts : MechItem
    {
        public CarBelts()
        {
            NeedWorkbench = true;
            Category = ItemCategory.CarPart;
            Name = "CarBelts";
            LocalizedName = "car_belts";
            LocalizedType = "item_type-car_part";
            Description = "item_type-car_part_descr";
            IconSprite = "icon_car_belts";
            CraftTime = 5;
            CraftPointsToLearn = 1;
            ShopPrice = 220;
            Recipe = new Dictionary<ItemBase, int>();
            // The key is a new WoodResource built only for this table. Every car part shown uses
            // the same 15-wood recipe.
            Recipe[new Assets.Scripts.Models.Items.Resource.WoodResource()] = 15;
            Condition = 100;
        }
    }
}
