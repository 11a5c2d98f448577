/*
 * Office desk placed on the ground: CraftTime 30, learning value 0.3, price 50 and 5 wood planks.
 * These equal WhiteWoodNightstandItem's, and RoomDividerCupboardItem differs only by a learning
 * value of 0.25.
 */
using Assets.Scripts.Models.Items.Resource;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Models.Items.Interior.Furniture
{
    public class OfficeDeskItem : ItemBase
    {
        public OfficeDeskItem()
        {
            Category = ItemCategory.Decor;
            Name = "OfficeDesk";
            LocalizedName = "item-office_desk";
            LocalizedType = "item_type-other";
            Description = "item_type-other_descr";
            IconSprite = "Item_OfficeDesk";

            GroundPlacementPrefab = "Prefabs/Items/PlacedItems/OfficeDesk";
            GroundPlacementTemplatePrefab = "Prefabs/Items/PlacedItems/OfficeDeskTemplate";

            CraftTime = 30;
            CraftPointsToLearn = 0.3f;

            ShopPrice = 50;

            Recipe = new Dictionary<ItemBase, int>() {
                    { new WoodPlankItem(), 5 }
                };
        }
    }
}
