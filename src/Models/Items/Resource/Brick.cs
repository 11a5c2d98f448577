/*
 * Bricks as a stackable resource that Clay's cooking table yields 3 at a time. It sets no
 * ShopPrice, so that stays 0.
 */
namespace Assets.Scripts.Models.Items.Resource
{
    public class Brick : ItemBase
    {
        public Brick()
        {
            Category = ItemCategory.Resource;
            Name = "Brick";
            LocalizedName = "item-brick";
            LocalizedType = "item_type-resource";
            Description = "item_type-resource_descr";
            IconSprite = "Item_Brick";
            IsStackable = true;
        }
    }
}
