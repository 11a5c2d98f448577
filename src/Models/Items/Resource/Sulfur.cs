/*
 * Sulfur as a stackable resource. SulfurOre cooks into 6 of it, and GunPowder's recipe needs 4.
 */
namespace Assets.Scripts.Models.Items.Resource
{
    public class Sulfur : ItemBase
    {
        public Sulfur()
        {
            Category = ItemCategory.Resource;
            IsStackable = true;
            Name = "Sulfur";
            LocalizedName = "item-sulfur";
            LocalizedType = "item_type-resource";
            Description = "item_type-resource_descr";
            IconSprite = "Item_Sulfur";
        }
    }
}
