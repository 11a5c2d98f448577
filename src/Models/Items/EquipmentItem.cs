/*
 * An ItemBase subclass that adds no members of its own.
 */
namespace Assets.Scripts.Models.Items
{
    public class EquipmentItem : ItemBase
    {
    }
}
