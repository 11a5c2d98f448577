/*
 * Defines the placeable furnace, crafted from 20 stone and 12 wood with a craft time of 10.
 */
using System.Collections.Generic;
using Assets.Scripts.Models.Items.Resource;

namespace Assets.Scripts.Models.Items.Common {
    public class FurnaceItem : ItemBase {
        public FurnaceItem() {
            this.Category = ItemCategory.Common;

            this.Name = "Furnace";
            this.LocalizedName = "item-furnace";
            this.LocalizedType = "item_type-other";
            this.Description = "item_type-other_descr";

            // The icon key uses a lowercase name, unlike the Item_ prefixed icons of the other
            // items.
            this.IconSprite = "furnace_icon";
            this.GroundPlacementPrefab = "Prefabs/Items/PlacedItems/Furnace";
            this.GroundPlacementTemplatePrefab = "Prefabs/Items/PlacedItems/FurnaceTemplate";

            CraftTime = 10;
            CraftPointsToLearn = 0.2f;

            Recipe = new Dictionary<ItemBase, int>();
            // This is the only recipe shown here that uses stone, and it uses wood alongside it.
            Recipe[new StoneResource()] = 20;
            Recipe[new WoodResource()] = 12;
        }
    }
}
