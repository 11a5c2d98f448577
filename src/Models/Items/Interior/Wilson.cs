/*
 * Wilson, a cloth decor item placed from prefabs under Prefabs/Items/Other rather than the rug or
 * furniture folders. It needs 20 cloth, crafts in 5 at learning value 0.2 and sells for 20, with
 * "interior" as its type and description keys.
 */
using Assets.Scripts.Models.Items.Resource;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Models.Items.Interior
{
    public class Wilson : ItemBase
    {
        public Wilson()
        {
            Category = ItemCategory.Decor;
            Name = "Wilson";

            LocalizedName = "wilson";
            LocalizedType = "interior";
            Description = "interior";
            IconSprite = "wilson_icon";

            GroundPlacementPrefab = "Prefabs/Items/Other/Wilson";
            GroundPlacementTemplatePrefab = "Prefabs/Items/Other/WilsonTemplate";

            CraftTime = 5;
            CraftPointsToLearn = 0.2f;

            ShopPrice = 20;

            Recipe = new Dictionary<ItemBase, int>() {
                    { new Cloth(), 20 },
                };
        }
    }
}
