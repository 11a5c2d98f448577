/*
 * Animal fat as a stackable fuel resource. It gives the same burning energy as wood, 10, but burns
 * for 60 against wood's 15, four times as long.
 */
namespace Assets.Scripts.Models.Items.Resource
{
    public class AnimalFat : ItemBase
    {

        public AnimalFat()
        {
            Category = ItemCategory.Resource;
            Name = "AnimalFat";
            LocalizedName = "fat";
            LocalizedType = "item_type-resource";
            Description = "item_type-resource_descr";
            IconSprite = "Animal_Fat_icon";
            IsStackable = true;
            EnergyOfBurning = 10f;
            TimeOfBurning = 60f;
        }
    }
}
