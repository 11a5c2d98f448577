namespace Assets.Scripts.Models.Items
{
    /// <summary>
    /// The equipment slot a piece of clothing is worn in.
    /// </summary>
    public enum ClothingCategory
    {
        Hat,
        Vest,
        Pants,
        Boots
    }
}
