/*
 * Batch of world item create commands. MessageType defaults to the routing key, and CurrentFreeId
 * to -1.
 */
using System.Collections.Generic;
using Assets.Scripts.Multiplayer.JsonMessages.InternalData;

namespace Assets.Scripts.Multiplayer.JsonMessages {
    public class JM_CreateWorldItem {
        public List<WorldItemCreateCommand> Items;
        public string MessageType = "JM_CreateWorldItem";
        public int CurrentFreeId = -1;
    }
}
