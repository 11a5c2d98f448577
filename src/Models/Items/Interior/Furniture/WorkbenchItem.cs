/*
 * Workbench, a decor item crafted from 6 wood planks. Among the furniture it has the shortest
 * CraftTime at 10, the highest CraftPointsToLearn at 1 and the highest ShopPrice at 90.
 */
using Assets.Scripts.Models.Items.Resource;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Models.Items.Interior.Furniture
{
    public class WorkbenchItem : ItemBase
    {
        public WorkbenchItem()
        {
            Category = ItemCategory.Decor;
            Name = "Workbench";
            LocalizedName = "item-workbench";
            LocalizedType = "item_type-other";
            Description = "item_type-other_descr";
            IconSprite = "Item_Workbench";

            GroundPlacementPrefab = "Prefabs/Items/PlacedItems/Workbench";
            GroundPlacementTemplatePrefab = "Prefabs/Items/PlacedItems/WorkbenchTemplate";

            CraftTime = 10;
            CraftPointsToLearn = 1f;

            ShopPrice = 90;

            Recipe = new Dictionary<ItemBase, int>() {
                { new WoodPlankItem(), 6 }
            };
        }
    }
}
