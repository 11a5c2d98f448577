namespace Assets.Scripts.Controllers.Multiplayer
{
    /// <summary>
    /// The transport a multiplayer game runs over.
    /// </summary>
    public enum MultiplayerType
    {
        Forge,
        GooglePlayGames
    }
}
