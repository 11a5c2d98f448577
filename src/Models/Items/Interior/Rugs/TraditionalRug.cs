/*
 * Traditional rug: 40 cloth like most rugs, but priced at 20, the lowest along with SheepRug,
 * which needs only 30. Crafting takes 15 at learning value 0.1, and its prefabs sit under
 * Prefabs/Environment/Rugs.
 */
using Assets.Scripts.Models.Items.Resource;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Models.Items.Interior.Rugs
{
    public class TraditionalRug : ItemBase
    {
        public TraditionalRug()
        {
            Category = ItemCategory.Decor;
            Name = "Traditional Rug";
            LocalizedName = "traditional_rug";
            LocalizedType = "interior";
            Description = "interior";
            IconSprite = "traditional_rug_icon";

            GroundPlacementPrefab = "Prefabs/Environment/Rugs/TraditionalRug";
            GroundPlacementTemplatePrefab = "Prefabs/Environment/Rugs/TraditionalRugTemplate";

            CraftTime = 15;
            CraftPointsToLearn = 0.1f;

            ShopPrice = 20;

            Recipe = new Dictionary<ItemBase, int>() {
                    { new Cloth(), 40 },
                };
        }
    }
}
