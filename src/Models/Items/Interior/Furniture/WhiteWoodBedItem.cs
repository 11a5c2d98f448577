/*
 * White wood bed. Its prefab paths point at BedKingSize rather than a WhiteWoodBed name, so the
 * placed object's name differs from the item's Name. Cost and timings copy BedItem: 20 cloth, 10
 * planks, CraftTime 30, learning value 0.5 and price 80.
 */
using Assets.Scripts.Models.Items.Resource;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Models.Items.Interior.Furniture
{
    public class WhiteWoodBedItem : ItemBase
    {
        public WhiteWoodBedItem()
        {
            Category = ItemCategory.Decor;
            Name = "WhiteWoodBed";
            LocalizedName = "item-white_wood_bed";
            LocalizedType = "item_type-other";
            Description = "item_type-other_descr";
            IconSprite = "Item_WhiteWoodBed";

            GroundPlacementPrefab = "Prefabs/Items/PlacedItems/BedKingSize";
            GroundPlacementTemplatePrefab = "Prefabs/Items/PlacedItems/BedKingSizeTemplate";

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
