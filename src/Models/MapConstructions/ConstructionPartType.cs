namespace Assets.Scripts.Models.MapConstructions
{
    /// <summary>
    /// The slot of a construction stage a part stands in. Sent over the network as an int.
    /// </summary>
    public enum ConstructionPartType
    {
        UWall = 0,
        DWall = 1,
        LWall = 2,
        RWall = 3,
        Ceiling = 4,
        Stairs = 5
    }
}
