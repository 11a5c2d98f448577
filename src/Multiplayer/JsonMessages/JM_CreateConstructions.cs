/*
 * Batch of construction squares; its MessageType default makes JsonMessagesManager call
 * RebuildMapConstructions.
 */
using System.Collections.Generic;
using Assets.Scripts.Multiplayer.JsonMessages.InternalData;

namespace Assets.Scripts.Multiplayer.JsonMessages {
    public class JM_CreateConstructions {
        public List<ConstructionSquareCreateCommand> Constructions;
        public string MessageType = "JM_CreateConstructions";
    }
}
