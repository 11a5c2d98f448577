/*
 * Modern rug, the priciest rug at 50 and the only one with a CraftTime of 20 rather than 15. It
 * needs 60 cloth, tied with BearRug for the largest rug recipe, and learns at the rugs' common
 * 0.1.
 */
using Assets.Scripts.Models.Items.Resource;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Models.Items.Interior.Rugs
{
    public class ModernRug : ItemBase
    {
        public ModernRug()
        {
            Category = ItemCategory.Decor;
            Name = "Modern Rug";
            LocalizedName = "modern_rug";
            LocalizedType = "interior";
            Description = "interior";
            IconSprite = "modern_rug_icon";

            GroundPlacementPrefab = "Prefabs/Environment/Rugs/ModernRug";
            GroundPlacementTemplatePrefab = "Prefabs/Environment/Rugs/ModernRugTemplate";

            CraftTime = 20;
            CraftPointsToLearn = 0.1f;

            ShopPrice = 50;

            Recipe = new Dictionary<ItemBase, int>() {
                    { new Cloth(), 60 },
                };
        }
    }
}
