/*
 * Defines the placeable medium electric lamp, crafted from 60 metal fragments and 50 wood, with a
 * shop price of 100.
 */
using System.Collections.Generic;
using Assets.Scripts.Models.Items.Resource;

namespace Assets.Scripts.Models.Items.Common
{
    public class ElectricLampMediumItem : ItemBase
    {
        public ElectricLampMediumItem() {
            // Decor, unlike the Common category of the other placeables in Common/.
            this.Category = ItemCategory.Decor;

            this.Name = "ElectricLampMedium";
            this.LocalizedName = "item-medium_electric_lamp";
            // Uses the electro type keys instead of the item_type-other keys used by the
            // neighbouring Common items.
            this.LocalizedType = "item_type-electro";
            this.Description = "item_type-electro_descr";

            this.IconSprite = "Item_Electric_Lamp_Medium";
            this.GroundPlacementPrefab = "Prefabs/Items/PlacedItems/ElectricLampMedium";
            this.GroundPlacementTemplatePrefab = "Prefabs/Items/PlacedItems/ElectricLampMediumTemplate";

            CraftTime = 10;
            // A learn cost of 1 is the highest among the items shown here, which range from 0.05
            // for the bandage to 0.2 for the furnace.
            CraftPointsToLearn = 1f;
            // This is the only item shown here that sets a ShopPrice.
            ShopPrice = 100;

            Recipe = new Dictionary<ItemBase, int>();
            Recipe[new MetalFragment()] = 60;
            Recipe[new WoodResource()] = 50;
        }
    }
}
