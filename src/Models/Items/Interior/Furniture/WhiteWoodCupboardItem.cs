/*
 * White wood cupboard, a ground-placed decor item with the same numbers as ClosedCupboardItem:
 * CraftTime 30, learning value 0.3 and price 55. Its 6 wood planks tie ClosedCupboardItem and
 * WorkbenchItem for the most among the plank-only furniture.
 */
using Assets.Scripts.Models.Items.Resource;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Models.Items.Interior.Furniture
{
    public class WhiteWoodCupboardItem : ItemBase
    {
        public WhiteWoodCupboardItem()
        {
            Category = ItemCategory.Decor;
            Name = "WhiteWoodCupboard";
            LocalizedName = "item-white_wood_cupboard";
            LocalizedType = "item_type-other";
            Description = "item_type-other_descr";
            IconSprite = "Item_WhiteWoodCupboard";

            GroundPlacementPrefab = "Prefabs/Items/PlacedItems/WhiteWoodCupboard";
            GroundPlacementTemplatePrefab = "Prefabs/Items/PlacedItems/WhiteWoodCupboardTemplate";

            CraftTime = 30;
            CraftPointsToLearn = 0.3f;

            ShopPrice = 55;

            Recipe = new Dictionary<ItemBase, int>() {
                { new WoodPlankItem(), 6 },
            };
        }
    }
}
