/*
 * Old rug. Unlike the other rugs, its IconSprite "old_rug" has no "_icon" suffix. Its numbers
 * match ChildhoodRug: 40 cloth, CraftTime 15, learning value 0.1 and price 30.
 */
using Assets.Scripts.Models.Items.Resource;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Models.Items.Interior.Rugs
{
    public class OldRug : ItemBase
    {
        public OldRug()
        {
            Category = ItemCategory.Decor;
            Name = "Old Rug";
            LocalizedName = "old_rug";
            LocalizedType = "interior";
            Description = "interior";
            IconSprite = "old_rug";

            GroundPlacementPrefab = "Prefabs/Environment/Rugs/OldRug";
            GroundPlacementTemplatePrefab = "Prefabs/Environment/Rugs/OldRugTemplate";

            CraftTime = 15;
            CraftPointsToLearn = 0.1f;

            ShopPrice = 30;

            Recipe = new Dictionary<ItemBase, int>() {
                    { new Cloth(), 40 },
                };
        }
    }
}
