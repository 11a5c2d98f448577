namespace Assets.Scripts.Controllers.CraftResources
{
    /// <summary>
    /// What a resource node yields. Sent over the network as an int.
    /// </summary>
    public enum CraftResourceType
    {
        Stone,
        Wood
    }
}
