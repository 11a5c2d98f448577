/*
 * Gasoline as a liquid resource that cannot be stacked. It sets no Category, recipe or price, so
 * those keep their defaults.
 */
namespace Assets.Scripts.Models.Items.Liquids
{
    public class Gasoline : LiquidItem
    {
        public Gasoline()
        {
            Name = "Gasoline";
            LocalizedName = "item-gasoline";
            LocalizedType = "item_type-resource";
            Description = "item_type-resource_descr";
            IconSprite = "GasolineLiquid_Icon";
            IsStackable = false;
        }
    }
}
