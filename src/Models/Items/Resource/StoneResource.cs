/*
 * Stone as a stackable resource whose Name is "Stone", not the class name. Its price of 2 gives
 * StonesPackage 50 × 2 = 100.
 */
namespace Assets.Scripts.Models.Items.Resource
{
    public class StoneResource : ItemBase
    {
        public StoneResource()
        {
            Category = ItemCategory.Resource;
            IsStackable = true;
            Name = "Stone";
            LocalizedName = "item-stone";
            LocalizedType = "item_type-resource";
            Description = "item_type-resource_descr";
            IconSprite = "Rock_Icon";
            Prefab = "Prefabs/Items/Stone";
            ShopPrice = 2;
        }
    }
}
