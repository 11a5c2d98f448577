/*
 * ItemBase subclass that adds no members; Gasoline derives from it.
 */
namespace Assets.Scripts.Models.Items
{
    public class LiquidItem : ItemBase
    {
    }
}
