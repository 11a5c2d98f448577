/*
 * Gunpowder as a stackable resource made from 4 sulfur. It sets no CraftTime or workbench need, so
 * those stay 0 and false.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Models.Items.Resource
{
    public class GunPowder : ItemBase
    {
        public GunPowder()
        {
            Category = ItemCategory.Resource;
            IsStackable = true;
            Name = "GunPowder";
            LocalizedName = "item-gunpowder";
            LocalizedType = "item_type-resource";
            Description = "item_type-resource_descr";
            IconSprite = "Item_Gunpowder";
            Recipe = new Dictionary<ItemBase, int>();
            // The key is a fresh Sulfur instance, the same type SulfurOre cooks into.
            Recipe[new Sulfur()] = 4;
        }
    }
}
