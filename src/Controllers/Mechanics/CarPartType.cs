namespace Assets.Scripts.Controllers.Mechanics
{
    /// <summary>
    /// The parts of a car that wear and can be repaired.
    /// </summary>
    public enum CarPartType
    {
        Body,
        Oil,
        Belts,
        SparkPlugs,
        Gasoline,
        FrontLeftWheel,
        FrontRightWheel,
        RearLeftWheel,
        RearRightWheel
    }
}
