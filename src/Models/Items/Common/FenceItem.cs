/*
 * Defines the placeable fence, costing 80 wood with a craft time of 20.
 */
using System.Collections.Generic;
using Assets.Scripts.Models.Items.Resource;

namespace Assets.Scripts.Models.Items.Common
{
    public class FenceItem : ItemBase
    {
        public FenceItem() {
            this.Category = ItemCategory.Common;

            this.Name = "Fence";
            this.LocalizedName = "item-fence";
            this.LocalizedType = "item_type-other";
            this.Description = "item_type-other_descr";

            this.IconSprite = "Item_Fence";
            this.GroundPlacementPrefab = "Prefabs/Items/PlacedItems/Fence";
            this.GroundPlacementTemplatePrefab = "Prefabs/Items/PlacedItems/FenceTemplate";

            // A craft time of 20 is the longest among the items shown alongside it.
            CraftTime = 20;
            CraftPointsToLearn = 0.1f;

            Recipe = new Dictionary<ItemBase, int>();
            // 80 wood, the largest wood cost of any recipe.
            Recipe[new WoodResource()] = 80;
        }
    }
}
