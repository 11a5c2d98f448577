/*
 * Defines the placeable camp fire item, crafted from 5 wood with a craft time of 15.
 */
using System.Collections.Generic;
using Assets.Scripts.Models.Items.Resource;

namespace Assets.Scripts.Models.Items.Common
{
    public class CampFireItem : ItemBase
    {
        public CampFireItem() {
            this.Category = ItemCategory.Common;

            this.Name = "Camp Fire";
            this.LocalizedName = "item-camp_fire";
            this.LocalizedType = "item_type-other";
            this.Description = "item_type-other_descr";

            // The icon key says Bonfire even though the item's Name is "Camp Fire".
            this.IconSprite = "Item_Bonfire";
            this.GroundPlacementPrefab = "Prefabs/Items/PlacedItems/CampFire";
            this.GroundPlacementTemplatePrefab = "Prefabs/Items/PlacedItems/CampFireTemplate";

            CraftTime = 15;
            CraftPointsToLearn = 0.1f;

            Recipe = new Dictionary<ItemBase, int>();
            // At 5 wood, it is the cheapest recipe among the placeables shown next to it.
            Recipe[new WoodResource()] = 5;
        }
    }
}
