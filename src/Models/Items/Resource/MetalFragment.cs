/*
 * Metal fragments as a stackable resource priced at 5. For example, MetalFragmentsPackage sums 50
 * × 5 = 250.
 */
namespace Assets.Scripts.Models.Items.Resource
{
    public class MetalFragment : ItemBase
    {
        public MetalFragment()
        {
            Category = ItemCategory.Resource;
            IsStackable = true;
            Name = "MetalFragment";
            LocalizedName = "item-metal_fragment";
            LocalizedType = "item_type-resource";
            Description = "item_type-resource_descr";
            IconSprite = "Item_Metal_Fragment";
            ShopPrice = 5;
        }
    }
}
