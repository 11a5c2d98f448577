/*
 * Cloth in the Resource category, but its localization keys are the "other" type. It has CraftTime
 * 5 yet no Recipe table.
 */
namespace Assets.Scripts.Models.Items.Resource
{
    public class Cloth : ItemBase
    {
        public Cloth()
        {
            Category = ItemCategory.Resource;
            IsStackable = true;
            Name = "Cloth";
            LocalizedName = "item-cloth";
            LocalizedType = "item_type-other";
            Description = "item_type-other_descr";
            IconSprite = "Item_Cloth";
            CraftTime = 5;
        }
    }
}
