/*
 * Room-divider cupboard placed on the ground. Its Name "CupboardRoomDivider" and prefab names put
 * "Cupboard" first. At 0.25, its CraftPointsToLearn is the lowest among the furniture, with 5
 * planks, CraftTime 30 and price 50.
 */
using Assets.Scripts.Models.Items.Resource;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Models.Items.Interior.Furniture
{
    public class RoomDividerCupboardItem : ItemBase
    {
        public RoomDividerCupboardItem()
        {
            Category = ItemCategory.Decor;
            Name = "CupboardRoomDivider";
            LocalizedName = "item-cupboard_room_divider";
            LocalizedType = "item_type-other";
            Description = "item_type-other_descr";
            IconSprite = "Item_CupboardRoomDivider";

            GroundPlacementPrefab = "Prefabs/Items/PlacedItems/Cupboard_RoomDivider";
            GroundPlacementTemplatePrefab = "Prefabs/Items/PlacedItems/Cupboard_RoomDividerTemplate";

            CraftTime = 30;
            CraftPointsToLearn = 0.25f;

            ShopPrice = 50;

            Recipe = new Dictionary<ItemBase, int>() {
                { new WoodPlankItem(), 5 },
            };
        }
    }
}
