/*
 * Dinner desk placed on the ground. It is one of the cheaper furniture pieces: 4 wood planks,
 * CraftTime 20, learning value 0.3 and price 45. It matches WhiteWoodTableItem figure for figure,
 * so only names, icon and prefab paths differ.
 */
using Assets.Scripts.Models.Items.Resource;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Models.Items.Interior.Furniture
{
    public class DinnerDeskItem : ItemBase
    {
        public DinnerDeskItem()
        {
            Category = ItemCategory.Decor;
            Name = "DinnerDesk";
            LocalizedName = "item-dinner_desk";
            LocalizedType = "item_type-other";
            Description = "item_type-other_descr";
            IconSprite = "Item_DinnerDesk";

            GroundPlacementPrefab = "Prefabs/Items/PlacedItems/DinnerDesk";
            GroundPlacementTemplatePrefab = "Prefabs/Items/PlacedItems/DinnerDeskTemplate";

            CraftTime = 20;
            CraftPointsToLearn = 0.3f;

            ShopPrice = 45;

            Recipe = new Dictionary<ItemBase, int>() {
                    { new WoodPlankItem(), 4 }
                };
        }
    }
}
