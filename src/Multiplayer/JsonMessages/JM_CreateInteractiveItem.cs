/*
 * Batch of interactive item create commands. MessageType defaults to the routing key, and
 * CurrentFreeId defaults to -1.
 */
using System.Collections.Generic;
using Assets.Scripts.Multiplayer.JsonMessages.InternalData;

namespace Assets.Scripts.Multiplayer.JsonMessages {
    public class JM_CreateInteractiveItem {
        public List<InteractiveItemCreateCommand> Items;
        public string MessageType = "JM_CreateInteractiveItem";
        public int CurrentFreeId = -1;
    }
}
