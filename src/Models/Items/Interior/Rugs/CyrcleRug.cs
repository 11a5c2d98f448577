/*
 * Cyrcle rug. Its Name, icon and prefab paths use "Cyrcle", while LocalizedName is "circle_rug",
 * so each string has to be kept as it stands. Its numbers match CoffeeRug: 40 cloth, CraftTime 15,
 * learning value 0.1 and price 25.
 */
using Assets.Scripts.Models.Items.Resource;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Models.Items.Interior.Rugs
{
    public class CyrcleRug : ItemBase
    {
        public CyrcleRug()
        {
            Category = ItemCategory.Decor;
            Name = "Cyrcle Rug";
            LocalizedName = "circle_rug";
            LocalizedType = "interior";
            Description = "interior";
            IconSprite = "cyrcle_rug_icon";

            GroundPlacementPrefab = "Prefabs/Environment/Rugs/CyrcleRug";
            GroundPlacementTemplatePrefab = "Prefabs/Environment/Rugs/CyrcleRugTemplate";

            CraftTime = 15;
            CraftPointsToLearn = 0.1f;

            ShopPrice = 25;

            Recipe = new Dictionary<ItemBase, int>() {
                    { new Cloth(), 40 },
                };
        }
    }
}
