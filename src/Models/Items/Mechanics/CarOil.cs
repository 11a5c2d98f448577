/*
 * Car oil as a car part that needs a workbench, with the same 15-wood recipe and craft values as
 * the other car parts. Its shop price is 90.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Models.Items.Mechanics
{
    public class CarOil : MechItem
    {
        public CarOil()
        {
            NeedWorkbench = true;
            Category = ItemCategory.CarPart;
            Name = "CarOil";
            LocalizedName = "car_oil";
            LocalizedType = "item_type-car_part";
            Description = "item_type-car_part_descr";
            IconSprite = "icon_car_oil";
            CraftTime = 5;
            CraftPointsToLearn = 1;
            ShopPrice = 90;
            Recipe = new Dictionary<ItemBase, int>();
            Recipe[new Assets.Scripts.Models.Items.Resource.WoodResource()] = 15;
            // Starts at 100, like the other car parts.
            Condition = 100;
        }
    }
}
