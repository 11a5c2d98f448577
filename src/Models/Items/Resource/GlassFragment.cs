/*
 * Glass fragments as a stackable resource with its own prefab path. SilicaSand's cooking table
 * yields 2 of them.
 */
namespace Assets.Scripts.Models.Items.Resource
{
    public class GlassFragment : ItemBase
    {

        public GlassFragment()
        {
            Category = ItemCategory.Resource;
            Name = "GlassFragment";
            LocalizedName = "item-glass_fragment";
            LocalizedType = "item_type-resource";
            Description = "item_type-resource_descr";
            IconSprite = "Item_Glass_Fragment";
            Prefab = "Prefabs/Items/GlassFragments";
            IsStackable = true;
        }
    }
}
