namespace Assets.Scripts.Controllers
{
    /// <summary>
    /// The leaderboards that a loaded game reports to.
    /// </summary>
    public enum RatingType
    {
        DaysOnTheIsland,
        BestHunter,
        BestMiner,
        BestWalker,
        SkyscraperOwner,
        BestFarmer,
        BestDriver
    }
}
