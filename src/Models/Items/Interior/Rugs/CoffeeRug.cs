/*
 * Coffee rug: 40 cloth, CraftTime 15 and price 25, the same as CyrcleRug. Like every rug here, it
 * sets CraftPointsToLearn to 0.1 and is placed from a prefab under Prefabs/Environment/Rugs with a
 * matching Template path.
 */
using Assets.Scripts.Models.Items.Resource;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Models.Items.Interior.Rugs
{
    public class CoffeeRug : ItemBase
    {
        public CoffeeRug()
        {
            Category = ItemCategory.Decor;
            Name = "Coffee Rug";
            LocalizedName = "coffee_rug";
            LocalizedType = "interior";
            Description = "interior";
            IconSprite = "coffee_rug_icon";

            GroundPlacementPrefab = "Prefabs/Environment/Rugs/CoffeeRug";
            GroundPlacementTemplatePrefab = "Prefabs/Environment/Rugs/CoffeeRugTemplate";

            CraftTime = 15;
            CraftPointsToLearn = 0.1f;

            ShopPrice = 25;

            Recipe = new Dictionary<ItemBase, int>() {
                    { new Cloth(), 40 },
                };
        }
    }
}
