namespace Assets.Scripts.Controllers
{
    /// <summary>
    /// The achievements that gameplay reports.
    /// </summary>
    public enum AchievementType
    {
        BeginnerHunter,
        Hunter,
        ProfessionalHunter,
        Miner,
        Firemage,
        Lumberjack,
        Watermage,
        Workman,
        Bowman,
        Richman,
        RabbitLover
    }
}
