/*
 * Batch of animal create commands. MessageType defaults to the key JsonMessagesManager routes on,
 * and CurrentFreeId defaults to -1.
 */
using System.Collections.Generic;
using Assets.Scripts.Multiplayer.JsonMessages.InternalData;

namespace Assets.Scripts.Multiplayer.JsonMessages {
    public class JM_CreateAnimals {
        public List<AnimalCreateCommand> Animals;
        public string MessageType = "JM_CreateAnimals";
        public int CurrentFreeId = -1;
    }
}
