/*
 * Bear rug, a ground-placed decor item made only of cloth. Its 60 cloth ties ModernRug for the
 * most of any rug, yet it takes 15 to craft and sells for 30, while ModernRug takes 20 and sells
 * for 50.
 */
using Assets.Scripts.Models.Items.Resource;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Models.Items.Interior.Rugs
{
    public class BearRug : ItemBase
    {
        public BearRug()
        {
            Category = ItemCategory.Decor;
            Name = "Bear Rug";
            LocalizedName = "bear_rug";
            LocalizedType = "interior";
            Description = "interior";
            IconSprite = "bear_rug_icon";

            GroundPlacementPrefab = "Prefabs/Environment/Rugs/BearRug";
            GroundPlacementTemplatePrefab = "Prefabs/Environment/Rugs/BearRugTemplate";

            CraftTime = 15;
            CraftPointsToLearn = 0.1f;

            ShopPrice = 30;

            Recipe = new Dictionary<ItemBase, int>() {
                    { new Cloth(), 60 },
                };
        }
    }
}
