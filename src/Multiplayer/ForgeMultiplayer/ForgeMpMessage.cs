/*
 * Data holder for a protocol version, message type, and one message or a list of messages.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Multiplayer.ForgeMultiplayer
{
    public class ForgeMpMessage
    {
        public int ProtocolVersion;
        public string MessageType;
        public string Message;
        public List<string> PackedMessagesList;
    }
}
