/*
 * White wood nightstand placed on the ground. It is crafted from 5 wood planks in 30 at learning
 * value 0.3 and priced 50, the same as OfficeDeskItem. The two differ only in names, icon and
 * prefab paths.
 */
using Assets.Scripts.Models.Items.Resource;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Models.Items.Interior.Furniture
{
    public class WhiteWoodNightstandItem : ItemBase
    {
        public WhiteWoodNightstandItem()
        {
            Category = ItemCategory.Decor;
            Name = "WhiteWoodNightstand";
            LocalizedName = "item-white_wood_nightstand";
            LocalizedType = "item_type-other";
            Description = "item_type-other_descr";
            IconSprite = "Item_WhiteWoodNightstand";

            GroundPlacementPrefab = "Prefabs/Items/PlacedItems/WhiteWoodNightstand";
            GroundPlacementTemplatePrefab = "Prefabs/Items/PlacedItems/WhiteWoodNightstandTemplate";

            CraftTime = 30;
            CraftPointsToLearn = 0.3f;

            ShopPrice = 50;

            Recipe = new Dictionary<ItemBase, int>() {
                    { new WoodPlankItem(), 5 }
                };
        }
    }
}
