/*
 * Zebra rug made from 50 cloth, more than the common 40 but below the top 60. It sells for 30 and
 * is crafted in 15 at learning value 0.1. ShopPrice is assigned first here, before Name.
 */
using Assets.Scripts.Models.Items.Resource;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Models.Items.Interior.Rugs
{
    public class ZebraRug : ItemBase
    {
        public ZebraRug()
        {
            Category = ItemCategory.Decor;
            ShopPrice = 30;
            Name = "Zebra Rug";
            LocalizedName = "zebra_rug";
            LocalizedType = "interior";
            Description = "interior";
            IconSprite = "zebra_rug_icon";

            GroundPlacementPrefab = "Prefabs/Environment/Rugs/ZebraRug";
            GroundPlacementTemplatePrefab = "Prefabs/Environment/Rugs/ZebraRugTemplate";

            CraftTime = 15;
            CraftPointsToLearn = 0.1f;

            Recipe = new Dictionary<ItemBase, int>() {
                    { new Cloth(), 50 },
                };
        }
    }
}
