namespace Assets.Scripts.Controllers.Multiplayer
{
    /// <summary>
    /// Offline, hosting, or connected to a host.
    /// </summary>
    public enum MultiplayerControllerState
    {
        Default,
        Host,
        Connected
    }
}
