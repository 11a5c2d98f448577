/*
 * Oil lamp placed on the ground, the only item in these files whose recipe uses metal and glass:
 * 10 MetalFragment and 2 GlassFragment. Its CraftTime of 3 is the shortest shown. Its Description
 * key "use_fat" differs from the shared type description the furniture uses.
 */
using Assets.Scripts.Models.Items.Resource;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Models.Items.Interior
{
    public class OilLamp : ItemBase
    {
        public OilLamp()
        {
            Category = ItemCategory.Decor;
            Name = "Oil Lamp";
            LocalizedName = "lamp";
            LocalizedType = "item_type-other";
            Description = "use_fat";
            IconSprite = "oil_lamp";

            GroundPlacementPrefab = "Prefabs/Items/PlacedItems/OilLamp/OilLamp";
            GroundPlacementTemplatePrefab = "Prefabs/Items/PlacedItems/OilLamp/OilLampTemplate";

            CraftTime = 3;
            CraftPointsToLearn = 0.25f;

            ShopPrice = 80;

            Recipe = new Dictionary<ItemBase, int>() {
                { new MetalFragment(), 10 },
                { new GlassFragment(), 2 }
            };
        }
    }
}
