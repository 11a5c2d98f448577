/*
 * Ids of world items to remove, tagged with their routing MessageType.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Multiplayer.JsonMessages {
    public class JM_RemoveWorldItem {
        public List<int> ItemIds;
        public string MessageType = "JM_RemoveWorldItem";
    }
}
