namespace Assets.Scripts.UI.InventoryControllers
{
    /// <summary>
    /// The clothing slot an EquipmentSlotController shows.
    /// </summary>
    public enum EquipmentSlotType
    {
        Head,
        Vest,
        Pants,
        Boots
    }
}
