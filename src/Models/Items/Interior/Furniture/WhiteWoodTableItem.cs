/*
 * White wood table that matches DinnerDeskItem in every number: 4 wood planks, CraftTime 20,
 * learning value 0.3 and price 45. Only Name, localisation key, icon and the two prefab paths tell
 * them apart.
 */
using Assets.Scripts.Models.Items.Resource;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Models.Items.Interior.Furniture
{
    public class WhiteWoodTableItem : ItemBase
    {
        public WhiteWoodTableItem()
        {
            Category = ItemCategory.Decor;
            Name = "WhiteWoodTable";
            LocalizedName = "item-white_wood_table";
            LocalizedType = "item_type-other";
            Description = "item_type-other_descr";
            IconSprite = "Item_WhiteWoodTable";

            GroundPlacementPrefab = "Prefabs/Items/PlacedItems/WhiteWoodTable";
            GroundPlacementTemplatePrefab = "Prefabs/Items/PlacedItems/WhiteWoodTableTemplate";

            CraftTime = 20;
            CraftPointsToLearn = 0.3f;

            ShopPrice = 45;

            Recipe = new Dictionary<ItemBase, int>() {
                    { new WoodPlankItem(), 4 }
                };
        }
    }
}
