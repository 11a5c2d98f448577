/*
 * White wood couch placed on the ground, with prefabs named after the item. It is one of three
 * furniture pieces that need cloth: 20 cloth and 10 wood planks. It is crafted in 30 at learning
 * value 0.5 and priced 80.
 */
using Assets.Scripts.Models.Items.Resource;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Models.Items.Interior.Furniture
{
    public class WhiteWoodCouchItem : ItemBase
    {
        public WhiteWoodCouchItem()
        {
            Category = ItemCategory.Decor;
            Name = "WhiteWoodCouch";
            LocalizedName = "item-white_wood_couch";
            LocalizedType = "item_type-other";
            Description = "item_type-other_descr";
            IconSprite = "Item_WhiteWoodCouch";

            GroundPlacementPrefab = "Prefabs/Items/PlacedItems/WhiteWoodCouch";
            GroundPlacementTemplatePrefab = "Prefabs/Items/PlacedItems/WhiteWoodCouchTemplate";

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
