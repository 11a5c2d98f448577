/*
 * Bottled water drink: a stackable ConsumableItem whose only effect set here is 1000 thirst. It is
 * marked as full packing, and its PackingItem string names the empty bottle item.
 */
using Assets.Scripts.Models.Items.Resource;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Models.Items.Food
{
    public class BottledWater : ConsumableItem
    {
        public BottledWater()
        {
            Category = ItemCategory.Food;
            IsStackable = true;
            Name = "Bottled Water";
            ShopPrice = 12;

            LocalizedName = "item-bottled_water";
            LocalizedType = "item_type-food";
            Description = "item_type-food_descr";
            IconSprite = "Water_Bottle";

            Prefab = "Prefabs/Items/WaterBottle";

            CraftTime = 5;
            IsFullPacking = true;
            // Equals the Name set in EmptyBottleWater, whose own PackingItem names "Bottled Water"
            // back, so the two strings form a pair.
            PackingItem = "Empty Bottled Water";

            Recipe = new Dictionary<ItemBase, int>() {
                    { new WoodPlankItem(), 4 }
                };

            ThirstEffect = 1000f;
        }
    }
}
