/*
 * A car wheel as a car part that needs a workbench, with the same 15-wood recipe and craft values
 * as the other car parts. Its shop price is 100.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Models.Items.Mechanics
{
    public class CarWheel : MechItem
    {
        public CarWheel()
        {
            NeedWorkbench = true;
            Category = ItemCategory.CarPart;
            Name = "CarWheel";
            LocalizedName = "car_wheel";
            LocalizedType = "item_type-car_part";
            Description = "item_type-car_part_descr";
            IconSprite = "icon_car_wheel";
            CraftTime = 5;
            CraftPointsToLearn = 1;
            ShopPrice = 100;
            Recipe = new Dictionary<ItemBase, int>();
            Recipe[new Assets.Scripts.Models.Items.Resource.WoodResource()] = 15;
            // Starts at 100, like the other car parts.
            Condition = 100;
        }
    }
}
