/*
 * Defines a placeable box item costing 30 wood and taking 2 to craft. Its placed prefab is
 * AirdropBox, while its other strings belong to the inventory box.
 */
using System.Collections.Generic;
using Assets.Scripts.Models.Items.Resource;

namespace Assets.Scripts.Models.Items.Common
{
    public class AirDropBoxItem : ItemBase
    {
        public AirDropBoxItem() {
            this.Category = ItemCategory.Common;

            this.Name = "AirDropBox";
            // The localization key, icon and placement template are the inventory box strings, so
            // the two look alike in menus.
            this.LocalizedName = "item-inventory_box";
            this.LocalizedType = "item_type-other";
            this.Description = "item_type-other_descr";

            this.IconSprite = "Item_Inventory_Box";
            this.GroundPlacementPrefab = "Prefabs/Items/PlacedItems/AirdropBox";
            this.GroundPlacementTemplatePrefab = "Prefabs/Items/PlacedItems/InventoryBoxTemplate";

            CraftTime = 2;

            Recipe = new Dictionary<ItemBase, int>();
            Recipe[new WoodResource()] = 30;
        }
    }
}
