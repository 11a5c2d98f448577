/*
 * Paper as a stackable resource that needs a workbench. It takes CraftTime 2, learning points 0.1,
 * and costs 5 in the shop.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Models.Items.Resource
{
    public class Paper : ItemBase
    {
        public Paper()
        {
            NeedWorkbench = true;
            Category = ItemCategory.Resource;
            Name = "Paper";
            LocalizedName = "item-paper";
            LocalizedType = "item_type-resource";
            Description = "item_type-resource_descr";
            IconSprite = "PaperIcon";
            IsStackable = true;
            CraftTime = 2;
            CraftPointsToLearn = 0.1f;
            ShopPrice = 5;
            // Two wood per recipe; wood itself sets no ShopPrice, so it counts as 0 in any shop
            // sum.
            Recipe = new Dictionary<ItemBase, int>();
            Recipe[new WoodResource()] = 2;
        }
    }
}
