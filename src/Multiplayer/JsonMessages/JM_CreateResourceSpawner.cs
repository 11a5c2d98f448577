/*
 * Batch of resource spawner create commands. MessageType defaults to the routing key, and
 * CurrentFreeId defaults to -1.
 */
using System.Collections.Generic;
using Assets.Scripts.Multiplayer.JsonMessages.InternalData;

namespace Assets.Scripts.Multiplayer.JsonMessages {
    public class JM_CreateResourceSpawner {
        public List<ResourceSpawnerCreateCommand> Items;
        public string MessageType = "JM_CreateResourceSpawner";
        public int CurrentFreeId = -1;
    }
}
