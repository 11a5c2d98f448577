/*
 * Spark plugs as a car part that needs a workbench, with the same 15-wood recipe and craft values
 * as the other car parts. Only its name, icon and price of 195 differ.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Models.Items.Mechanics
{
    public class CarSparkPlugs : MechItem
    {
        public CarSparkPlugs()
        {
            NeedWorkbench = true;
            Category = ItemCategory.CarPart;
            Name = "CarSparkPlugs";
            LocalizedName = "car_spark_plugs";
            LocalizedType = "item_type-car_part";
            Description = "item_type-car_part_descr";
            IconSprite = "icon_car_spark_plugs";
            CraftTime = 5;
            CraftPointsToLearn = 1;
            ShopPrice = 195;
            Recipe = new Dictionary<ItemBase, int>();
            Recipe[new Assets.Scripts.Models.Items.Resource.WoodResource()] = 15;
            // Starts at 100, like the other car parts.
            Condition = 100;
        }
    }
}
