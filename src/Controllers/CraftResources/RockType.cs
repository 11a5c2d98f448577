namespace Assets.Scripts.Controllers.CraftResources
{
    /// <summary>
    /// How a stone node splits its amount between resources.
    /// </summary>
    public enum RockType
    {
        EarthStone,
        OreStone,
        SandStone
    }
}
