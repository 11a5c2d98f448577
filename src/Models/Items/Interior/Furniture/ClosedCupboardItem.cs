/*
 * Closed cupboard, a ground-placed decor item whose Name "CupboardClosed" puts the words in the
 * reverse order of the class name. It is crafted in 30 from 6 wood planks at learning value 0.3
 * and priced at 55, the same figures as WhiteWoodCupboardItem.
 */
using Assets.Scripts.Models.Items.Resource;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Models.Items.Interior.Furniture
{
    public class ClosedCupboardItem : ItemBase
    {
        public ClosedCupboardItem()
        {
            Category = ItemCategory.Decor;
            Name = "CupboardClosed";
            LocalizedName = "item-cupboard_closed";
            LocalizedType = "item_type-other";
            Description = "item_type-other_descr";
            IconSprite = "Item_CupboardClosed";

            GroundPlacementPrefab = "Prefabs/Items/PlacedItems/Cupboard_Closed";
            GroundPlacementTemplatePrefab = "Prefabs/Items/PlacedItems/Cupboard_ClosedTemplate";

            CraftTime = 30;
            CraftPointsToLearn = 0.3f;

            ShopPrice = 55;

            // A single-entry recipe. The trailing comma is allowed in C# collection initialisers.
            Recipe = new Dictionary<ItemBase, int>() {
                { new WoodPlankItem(), 6 },
            };
        }
    }
}
