namespace Assets.Scripts.Multiplayer
{
    /// <summary>
    /// Shows the state of a multiplayer room while it is being set up.
    /// </summary>
    public interface MPLobbyListener
    {
        void SetLobbyStatusMessage(string message);
        void HideLobby();
    }
}
