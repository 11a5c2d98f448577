/*
 * Wood as a stackable resource and fuel, with burning energy 10 and burning time 15.
 */
namespace Assets.Scripts.Models.Items.Resource
{
    public class WoodResource : ItemBase
    {
        public WoodResource()
        {
            Category = ItemCategory.Resource;
            Name = "Wood";
            LocalizedName = "item-wood";
            LocalizedType = "item_type-resource";
            Description = "item_type-resource_descr";
            IconSprite = "Wood_Icon";
            Prefab = "Prefabs/Items/Wood";
            IsStackable = true;
            // Animal fat has the same energy but four times this burning time.
            EnergyOfBurning = 10f;
            TimeOfBurning = 15f;
        }
    }
}
