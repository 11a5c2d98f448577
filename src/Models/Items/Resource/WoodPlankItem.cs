/*
 * Wood planks as a stackable resource crafted from 6 wood, taking CraftTime 3 and learning points
 * 0.05.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Models.Items.Resource
{
    public class WoodPlankItem : ItemBase
    {
        public WoodPlankItem()
        {
            Category = ItemCategory.Resource;
            IsStackable = true;
            Name = "Wood Plank";
            LocalizedName = "item-wood_plank";
            LocalizedType = "item_type-resource";
            Description = "item_type-resource_descr";
            IconSprite = "Item_Woodplank";
            Prefab = "Prefabs/Items/WoodPlank";
            CraftTime = 3;
            CraftPointsToLearn = 0.05f;
            // With a price of 10, WoodPlankPackage's SetPrice gives 10 × 10 = 100.
            ShopPrice = 10;
            Recipe = new Dictionary<ItemBase, int>();
            Recipe[new WoodResource()] = 6;
        }
    }
}
