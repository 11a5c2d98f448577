/*
 * Childhood rug: 40 cloth, CraftTime 15, learning value 0.1 and price 30, the same figures as
 * OldRug. Like the other rugs, it uses "interior" as both its type and description key, unlike the
 * furniture's item_type keys.
 */
using Assets.Scripts.Models.Items.Resource;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Models.Items.Interior.Rugs
{
    public class ChildhoodRug : ItemBase
    {
        public ChildhoodRug()
        {
            Category = ItemCategory.Decor;
            Name = "Childhood Rug";
            LocalizedName = "childhood_rug";
            LocalizedType = "interior";
            Description = "interior";
            IconSprite = "childhood_rug_icon";

            GroundPlacementPrefab = "Prefabs/Environment/Rugs/ChildhoodRug";
            GroundPlacementTemplatePrefab = "Prefabs/Environment/Rugs/ChildhoodRugTemplate";

            CraftTime = 15;
            CraftPointsToLearn = 0.1f;

            ShopPrice = 30;

            Recipe = new Dictionary<ItemBase, int>() {
                    { new Cloth(), 40 },
                };
        }
    }
}
