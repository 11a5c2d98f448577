namespace Assets.Scripts.Multiplayer
{
    /// <summary>
    /// Receives what a multiplayer transport delivers to the game.
    /// </summary>
    public interface MPUpdateListener
    {
        void SetupMultiplayerGame();
        void UpdateReceived(string senderId, float posX, float posY, float posZ, float rotX, float rotY, float rotZ);
        void AnimationUpdateReceived(string senderId, int animationType);
        void ActionUpdateReceived(string senderId, int actionType, int targetObjectId);
        void HostInfoReceived(string senderId);
    }
}
