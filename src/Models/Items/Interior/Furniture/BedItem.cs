/*
 * Ground-placed bed. The two prefab paths give the placed object and its matching template.
 * Crafting takes 30 with learning value 0.5 and needs 20 cloth plus 10 wood planks.
 * WhiteWoodBedItem and WhiteWoodCouchItem repeat these numbers and the price of 80.
 */
using Assets.Scripts.Models.Items.Resource;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Models.Items.Interior.Furniture
{
    public class BedItem : ItemBase
    {
        public BedItem()
        {
            Category = ItemCategory.Decor;
            Name = "Bed";
            LocalizedName = "item-bed";
            LocalizedType = "item_type-other";
            Description = "item_type-other_descr";
            IconSprite = "Item_Bed";

            GroundPlacementPrefab = "Prefabs/Items/PlacedItems/Bed";
            GroundPlacementTemplatePrefab = "Prefabs/Items/PlacedItems/BedTemplate";

            CraftTime = 30;
            CraftPointsToLearn = 0.5f;

            ShopPrice = 80;

            Recipe = new Dictionary<ItemBase, int>() {
                    { new Cloth(), 20 },
                    { new WoodPlankItem(), 10 }
                };
        }
    }
}
