namespace Assets.Scripts.Models.Items
{
    /// <summary>
    /// The kind of an item: craft tabs, inventory badges and the slots that accept it go by it.
    /// </summary>
    public enum ItemCategory
    {
        None,
        Common,
        Tool,
        Weapon,
        Resource,
        Сlothing,
        Construction,
        Decor,
        Food,
        Seeds,
        CarPart
    }
}
