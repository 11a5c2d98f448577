namespace Assets.Scripts.Models.Items
{
    /// <summary>
    /// The kind of a building part, matched against the slot it is placed in.
    /// </summary>
    public enum ConstructionObjectType
    {
        Foundation,
        Wall,
        Ceiling,
        Pillar,
        Stairs
    }
}
