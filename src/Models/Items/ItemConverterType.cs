namespace Assets.Scripts.Models.Items
{
    /// <summary>
    /// Which placed object turns an item into its CookingResult.
    /// </summary>
    public enum ItemConverterType
    {
        None,
        Campfire,
        Furnace
    }
}
