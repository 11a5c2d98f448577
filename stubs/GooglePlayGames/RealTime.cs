// Stand-in for Google Play Games real-time multiplayer (GooglePlayGames.BasicApi.Multiplayer): with
// the user signed out no room is ever made; creating or joining one reports failure to the listener.
using System.Collections.Generic;

namespace GooglePlayGames.BasicApi.Multiplayer
{
    public class Participant
    {
        public string ParticipantId { get; private set; }
    }

    public interface RealTimeMultiplayerListener
    {
        void OnRoomSetupProgress(float percent);
        void OnRoomConnected(bool success);
        void OnLeftRoom();
        void OnParticipantLeft(Participant participant);
        void OnPeersConnected(string[] participantIds);
        void OnPeersDisconnected(string[] participantIds);
        void OnRealTimeMessageReceived(bool isReliable, string senderId, byte[] data);
    }

    public interface IRealTimeMultiplayerClient
    {
        void CreateWithInvitationScreen(uint minOpponents, uint maxOpponents, uint variant, RealTimeMultiplayerListener listener);
        void AcceptFromInbox(RealTimeMultiplayerListener listener);
        List<Participant> GetConnectedParticipants();
        Participant GetSelf();
        void SendMessageToAll(bool reliable, byte[] data);
    }

    /// <summary>No room: connecting fails, nobody is connected, messages go nowhere.</summary>
    internal sealed class SignedOutRealTimeClient : IRealTimeMultiplayerClient
    {
        public void CreateWithInvitationScreen(uint minOpponents, uint maxOpponents, uint variant, RealTimeMultiplayerListener listener)
        {
            listener.OnRoomConnected(false);
        }

        public void AcceptFromInbox(RealTimeMultiplayerListener listener)
        {
            listener.OnRoomConnected(false);
        }

        public List<Participant> GetConnectedParticipants()
        {
            return new List<Participant>();
        }

        /// <summary>Null: the player is in no room.</summary>
        public Participant GetSelf()
        {
            return null;
        }

        public void SendMessageToAll(bool reliable, byte[] data)
        {
        }
    }
}
