/*
 * Black earth as a plain stackable resource. It sets no recipe, cooking result, price or prefab,
 * so all of those keep their defaults.
 */
namespace Assets.Scripts.Models.Items.Resource
{
    public class BlackEarth : ItemBase
    {
        public BlackEarth()
        {
            Category = ItemCategory.Resource;
            Name = "BlackEarth";
            LocalizedName = "item-black_earth";
            LocalizedType = "item_type-resource";
            Description = "item_type-resource_descr";
            IconSprite = "Item_Black_Earth";
            IsStackable = true;
        }
    }
}
