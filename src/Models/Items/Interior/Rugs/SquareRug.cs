/*
 * Square rug needing 45 cloth, the only rug count that is not a multiple of 10. It is crafted in
 * 15 at learning value 0.1 and sells for 30, placed from its own Environment/Rugs prefab pair.
 */
using Assets.Scripts.Models.Items.Resource;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Models.Items.Interior.Rugs
{
    public class SquareRug : ItemBase
    {
        public SquareRug()
        {
            Category = ItemCategory.Decor;
            Name = "Square Rug";
            LocalizedName = "square_rug";
            LocalizedType = "interior";
            Description = "interior";
            IconSprite = "square_rug_icon";

            GroundPlacementPrefab = "Prefabs/Environment/Rugs/SquareRug";
            GroundPlacementTemplatePrefab = "Prefabs/Environment/Rugs/SquareRugTemplate";

            CraftTime = 15;
            CraftPointsToLearn = 0.1f;

            ShopPrice = 30;

            Recipe = new Dictionary<ItemBase, int>() {
                    { new Cloth(), 45 },
                };
        }
    }
}
