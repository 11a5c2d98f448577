/*
 * Batch of construction square positions to destroy; MessageType defaults to the key
 * JsonMessagesManager routes on.
 */
using System.Collections.Generic;
using Assets.Scripts.Multiplayer.JsonMessages.InternalData;

namespace Assets.Scripts.Multiplayer.JsonMessages {
    public class JM_DestroyConstructions {
        public List<ConstructionSquareDestroyCommand> Constructions;
        public string MessageType = "JM_DestroyConstructions";
    }
}
