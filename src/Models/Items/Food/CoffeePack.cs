/*
 * Coffee pack consumable. Its only effect set here is 30 energy, while the other foods set hunger
 * or thirst. It is crafted from 4 wood planks and sells for 15.
 */
using Assets.Scripts.Models.Items.Resource;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Models.Items.Food
{
    public class CoffeePack : ConsumableItem
    {
        public CoffeePack()
        {
            Category = ItemCategory.Food;
            IsStackable = true;
            Name = "CoffeePack";
            ShopPrice = 15;

            LocalizedName = "item-coffee_pack";
            LocalizedType = "item_type-food";
            Description = "item_type-food_descr";
            IconSprite = "Coffee_Pack";

            Prefab = "Prefabs/Items/CoffeePack";

            CraftTime = 5;

            Recipe = new Dictionary<ItemBase, int>()
                {
                    { new WoodPlankItem(), 4 }
                };

            EnergyEffect = 30f;
        }
    }
}
