/*
 * Sheep rug, with the smallest rug recipe at 30 cloth. Along with TraditionalRug it is the
 * cheapest rug at 20. It is crafted in 15 at learning value 0.1, like most rugs.
 */
using Assets.Scripts.Models.Items.Resource;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Models.Items.Interior.Rugs
{
    public class SheepRug : ItemBase
    {
        public SheepRug()
        {
            Category = ItemCategory.Decor;
            Name = "Sheep Rug";
            LocalizedName = "sheep_rug";
            LocalizedType = "interior";
            Description = "interior";
            IconSprite = "sheep_rug_icon";

            GroundPlacementPrefab = "Prefabs/Environment/Rugs/SheepRug";
            GroundPlacementTemplatePrefab = "Prefabs/Environment/Rugs/SheepRugTemplate";

            CraftTime = 15;
            CraftPointsToLearn = 0.1f;

            ShopPrice = 20;

            Recipe = new Dictionary<ItemBase, int>() {
                    { new Cloth(), 30 },
                };
        }
    }
}
